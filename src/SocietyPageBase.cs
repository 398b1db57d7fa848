/*
 * Base for guild tabs; by default StartPage just records the owning MainMenuSocietyBox, exposed
 * read-only to outsiders through Mgr.
 */
using UnityEngine;

public class SocietyPageBase : NetworkListener
{
	private MainMenuSocietyBox	m_SocietyBox;
	public MainMenuSocietyBox	Mgr {
		get {
			return m_SocietyBox;
		}
		protected set {
			m_SocietyBox = value;
		}
	}
	
	public virtual void StartPage(MainMenuSocietyBox _mgr)
	{
		m_SocietyBox = _mgr;
	}
	public virtual void EndedPage()
	{
	}
}
