/*
 * Pages through the members of the player's own guild, 40 per request, filtered by the nickname
 * typed into m_InputNickname, and lays them out as a grid of SocietyMemberItem cells.
 * QueryMemberList clears the grid and disables the paging buttons before each request, and
 * OnExtensionResponse rebuilds grid and paging from the reply. The guild is named from
 * MainMenuSocietyBox.SelfSociety, so that object must be set before the page starts.
 */
using UnityEngine;
using System.Collections.Generic;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;
using Sfs2X.Util;

public class SocietyMemberPage : SocietyPageBase
{
	public GameObject   m_Root;
	public GameObject   m_PrefabItem;
	public UIInput      m_InputNickname;
	public UIButton     m_ButtonLast;
	public UIButton     m_ButtonNext;
	public UILabel		m_LabelPage;
	
	private	int	m_CurrPage = 1;
	private	int	m_MaxPage = 1;
	private	List<SocietyMemberItem>	m_MembersList = new List<SocietyMemberItem>();
	
	#region MonoBehaviour
	protected	void	Start()	{
	}
	#endregion

	public override void StartPage(MainMenuSocietyBox _mgr)
	{
		Mgr = _mgr;

		QueryMemberList();
		
		Debug.Log(gameObject.name + "执行一次:public override void StartPage(MainMenuSocietyBox _mgr);");
	}

	public override void EndedPage()
	{
	}
	
	public void OnButtonQuery()
	{
		// A new filter can match fewer members, so the search restarts at page 1 rather than
		// keeping a page that may no longer exist.
		m_CurrPage = 1;
		QueryMemberList();
	}
	public void OnLastPage()
	{
		if (m_CurrPage > 1)
		{
			m_CurrPage -= 1;
			QueryMemberList();
		}
	}
	public void OnNextPage()
	{
		if (m_CurrPage < m_MaxPage)
		{
			m_CurrPage += 1;
			QueryMemberList();
		}
	}

	void  QueryMemberList()
	{
		m_ButtonLast.isEnabled = false;
		m_ButtonNext.isEnabled = false;
		
		foreach (SocietyMemberItem item in m_MembersList)
		{
			MyHelpTools.ToDoDestroy(item.gameObject);
		}
		m_MembersList.Clear();
		
		ISFSObject  data = SFSObject.NewInstance();
		data.PutInt("Page", m_CurrPage);
		data.PutInt("Items", 40);
		// Sent as typed, empty string included.
		data.PutUtfString(ParamKey.USER_NICKNAME, m_InputNickname.value);
		data.PutUtfString("Name", MainMenuSocietyBox.SelfSociety.GetUtfString("Name"));
		SendToGlobal(RequestCode.SOCIETY_MEMBERS, data);
	}
	
	protected override void  OnExtensionResponse(BaseEvent evt)
	{
		string  cmd = (string)evt.Params[ParamKey.COMMAND];
		if (cmd == RequestCode.SOCIETY_MEMBERS)
		{
			ISFSObject  outData = (ISFSObject)evt.Params[ParamKey.PARAMS];
			// Only a successful reply is handled here; after a failed one no message is shown and
			// the grid stays empty.
			if (outData.GetBool(ParamKey.SUCCESS))
			{
				int  page  = outData.GetInt("Page");
				int  items = outData.GetInt("Items");
				long count = outData.GetLong("Count");
				// Example: count 85, items 40 gives 84 / 40 + 1 = 3 pages, and count 80 gives 2.
				m_MaxPage = (int)((count - 1) / items + 1);
				
				m_ButtonLast.isEnabled = (page > 1);
				m_ButtonNext.isEnabled = (page < m_MaxPage);
				m_LabelPage.text = string.Format("{0}/{1}", page, m_MaxPage);
				
				ISFSArray  membersArray = outData.GetSFSArray("Members");
				for (int i = 0; i < membersArray.Size(); ++i)
				{
					ISFSObject  memberData = membersArray.GetSFSObject(i);
					
					GameObject  obj = MyHelpTools.AddChild(m_Root, m_PrefabItem);
					// Five columns 153 apart and rows 47 down; cell 7 lands at (306, -47), and
					// forty cells fill eight rows.
					obj.transform.localPosition = new Vector3(i%5 * 153, i/5 * -47, 0);
					SocietyMemberItem  item = obj.GetComponent<SocietyMemberItem>();
					item.SetData(memberData);
					m_MembersList.Add(item);
				}
			}
		}
	}    	
}
