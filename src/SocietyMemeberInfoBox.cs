/*
 * Popup for one guild member that opens the QQ editor for the player's own entry or, for the
 * captain, the gold subsidy dialog fed with the same member row. The QQ number is always shown
 * masked.
 */
using UnityEngine;
using Sfs2X;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;

public class SocietyMemeberInfoBox : UIViewportItem
{
	public UILabel  m_LabelName;
	public UILabel  m_LabelQQ;
	public UIButton m_ButtonSetQQ;

	public GameObject   m_SetQQBox;
	public GameObject	m_SubsidizeBox;

	private ISFSObject  m_MemberData;

	#region MonoBehaviour
	protected	void	Start()	{
	}
	#endregion	
	
	public void SetData(ISFSObject _data)
	{
		m_MemberData = _data;
		m_LabelName.text = _data.GetUtfString(ParamKey.USER_NICKNAME);
		m_LabelQQ.text = "********";

		// The player's own entry is recognised by comparing nicknames; for anyone else the QQ
		// button is disabled and its collider destroyed, so it no longer receives clicks.
		if (m_LabelName.text != SmartFoxConnection.Instance.SelfData.GetUtfString(ParamKey.USER_NICKNAME))
		{
			m_ButtonSetQQ.isEnabled = false;
			BoxCollider  col= m_ButtonSetQQ.GetComponent<BoxCollider>();
			MyHelpTools.ToDoDestroy(col);
		}
	}

	public void OnBoxClose()
	{
		UIViewportManager.Instance.DestroyChildViewport(this);
	}

	public void OnSubsidize()
	{
		// The captain check compares the player's database ID with the guild's CaptainID; anyone
		// else gets a message and no dialog opens.
		if (SmartFoxConnection.Instance.SelfData.GetLong(ParamKey.USER_DB_ID) != MainMenuSocietyBox.SelfSociety.GetLong("CaptainID"))
		{
			string  str = string.Format("权限不足，只有会长才可以进行操作!");
			UIViewportManager.Instance.MessageBox(str);
			return;
		}

		SocietySubsidizeBox  box = UIViewportManager.Instance.CreateChildViewport<SocietySubsidizeBox>(m_SubsidizeBox);
		box.SetData(m_MemberData);
	}

	public void OnSetQQ()
	{
		UIViewportManager.Instance.CreateChildViewport<SocietyUpdateQQBox>(m_SetQQBox);
	}
}
