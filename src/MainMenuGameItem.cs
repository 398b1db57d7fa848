/*
 * Game-tile button that swaps a large and a small texture to show the rest, highlighted, pressed
 * and disabled looks. The collider's enabled flag serves as the enabled state. Clicking an enabled
 * tile opens the login box when the player's self data is empty.
 */
using UnityEngine;

using Sfs2X.Entities.Data;

public class MainMenuGameItem : MonoBehaviour {

	public MainMenuManager m_MainMenu;
	
	public Texture2D[] m_TextureMain;
	public Texture2D[] m_TextureButs;
	public UITexture m_TextureMax;
	public UITexture m_TextureMin;
	public bool IsEnableGame=false;
	public GameObject m_LoginBox;
	
	public int m_SelectGame=-1;
	
	public bool isEnabled
	{
		get
		{
			Collider c = GetComponent<Collider>();
			// With no collider the tile counts as disabled, and the setter does nothing.
			return c && c.enabled;
		}
		set
		{
			Collider c = GetComponent<Collider>();
			
			if (!c) return;
			
			// UpdateImage runs only when the flag actually changes.
			if (c.enabled != value)
			{
				c.enabled = value;
				UpdateImage();
			}
		}
	}

	void Start ()
	{
		UpdateImage();
	}

	void OnEnable ()
	{
		UpdateImage();
	}
	
	/// <summary>
	/// Index 0 is used at rest, 1 when highlighted, 2 while pressed and 3 when disabled, so both
	/// arrays need at least four entries.
	/// </summary>
	void UpdateImage ()
	{
		if (isEnabled)
		{
			m_TextureMax.mainTexture=m_TextureMain[UICamera.IsHighlighted(gameObject)?1:0];
			
			if(IsEnableGame)
			{
				m_TextureMin.mainTexture=m_TextureButs[UICamera.IsHighlighted(gameObject)?1:0];
			}
			else
			{
				// If the tile's game is not enabled, highlighting shows the disabled small
				// texture.
				m_TextureMin.mainTexture=m_TextureButs[UICamera.IsHighlighted(gameObject)?3:0];
			}
		}
		else
		{
			m_TextureMax.mainTexture=m_TextureMain[3];
			m_TextureMin.mainTexture=m_TextureButs[3];
		}
		 m_TextureMax.MakePixelPerfect();
		 m_TextureMin.MakePixelPerfect();
	}
	
	void OnHover (bool isOver)
	{
		if (isEnabled)
		{

			m_TextureMax.mainTexture=m_TextureMain[isOver?1:0];
			m_TextureMax.MakePixelPerfect();
			
			if(IsEnableGame)
			{
				m_TextureMin.mainTexture=m_TextureButs[isOver?1:0];
			}
			else
			{
				m_TextureMin.mainTexture=m_TextureButs[isOver?3:0];
			}
			m_TextureMin.MakePixelPerfect();
		}
	}
	
	void OnPress (bool pressed)
	{
		if (pressed)
		{
			m_TextureMax.mainTexture=m_TextureMain[2];
			m_TextureMax.MakePixelPerfect();

			if(IsEnableGame)
			{
				m_TextureMin.mainTexture=m_TextureButs[2];
			}
			else
			{
				m_TextureMin.mainTexture=m_TextureButs[3];
			}
			m_TextureMin.MakePixelPerfect();
		}
		else
		{
			UpdateImage();
		}
	}
	void OnClick ()
	{
		if (IsEnableGame) {

			// A self data size of zero means the player has not logged in, so the login box is
			// opened.
			if (SmartFoxConnection.Instance.SelfData.Size()>0) {
				if(IsEnableGame){
				}
			}else{
				UIViewportManager.Instance.CreateChildViewport<LoginBox>(m_LoginBox);
			}
			
		}
	}
	
	

}
