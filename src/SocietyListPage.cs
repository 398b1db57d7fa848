/*
 * Pages through all guilds, 16 per request, and lays each page out as a grid of SocietyItem cells.
 * Every page change goes through QuerySocietyList, which destroys the current cells and disables
 * both paging buttons before sending; OnExtensionResponse then rebuilds the cells and sets the
 * buttons and page label from the reply. m_CurrPage is the page asked for, while m_MaxPage comes
 * from the last successful reply, so it starts at 1 and paging forward needs one reply first.
 */
using UnityEngine;
using System.Collections.Generic;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;
using Sfs2X.Util;

public class SocietyListPage : SocietyPageBase
{
	public GameObject   m_Root;
	public GameObject   m_PrefabItem;
	public UIButton     m_ButtonLast;
	public UIButton     m_ButtonNext;
	public UILabel		m_LabelPage;
	
	/// <summary>
	/// Page numbers start at 1.
	/// </summary>
	private	int	m_CurrPage = 1;
	private	int	m_MaxPage = 1;
	private	List<SocietyItem>	m_SocietyList = new List<SocietyItem>();
	
	#region MonoBehaviour
	protected	void	Start()	{
	}
	#endregion

	public override void StartPage(MainMenuSocietyBox _mgr)
	{
		Mgr = _mgr;

		QuerySocietyList();
		
		Debug.Log(gameObject.name + "执行一次:public override void StartPage(MainMenuSocietyBox _mgr);");
	}

	public override void EndedPage()
	{
	}
	
	public void OnLastPage()
	{
		// Bounds are checked here as well as by the disabled buttons, so a page below 1 or above
		// m_MaxPage is never requested.
		if (m_CurrPage > 1)
		{
			m_CurrPage -= 1;
			QuerySocietyList();
		}
	}
	public void OnNextPage()
	{
		if (m_CurrPage < m_MaxPage)
		{
			m_CurrPage += 1;
			QuerySocietyList();
		}
	}

	void  QuerySocietyList()
	{
		m_ButtonLast.isEnabled = false;
		m_ButtonNext.isEnabled = false;
		
		// Old cells are removed before sending, so the grid is empty while the request is
		// outstanding.
		foreach (SocietyItem item in m_SocietyList)
		{
			MyHelpTools.ToDoDestroy(item.gameObject);
		}
		m_SocietyList.Clear();
		
		ISFSObject  data = SFSObject.NewInstance();
		data.PutInt("Page", m_CurrPage);
		data.PutInt("Items", 16);
		SendToGlobal(RequestCode.SOCIETY_LIST, data);
	}
	
	protected override void  OnExtensionResponse(BaseEvent evt)
	{
		string  cmd = (string)evt.Params[ParamKey.COMMAND];
		if (cmd == RequestCode.SOCIETY_LIST)
		{
			ISFSObject  outData = (ISFSObject)evt.Params[ParamKey.PARAMS];
			if (outData.GetBool(ParamKey.SUCCESS))
			{
				int  page  = outData.GetInt("Page");
				int  items = outData.GetInt("Items");
				// With count 0, (0 - 1) / 16 truncates to 0, so the page count still comes out as
				// 1.
				long count = outData.GetLong("Count");
				// Example: count 40, items 16 gives 39 / 16 + 1 = 3 pages (integer division), and
				// count 32 gives 2.
				m_MaxPage = (int)((count - 1) / items + 1);
				
				// Buttons follow the page the server returned, not m_CurrPage.
				m_ButtonLast.isEnabled = (page > 1);
				m_ButtonNext.isEnabled = (page < m_MaxPage);
				m_LabelPage.text = string.Format("{0}/{1}", page, m_MaxPage);
				
				ISFSArray  societyArray = outData.GetSFSArray("SocietyArray");
				for (int i = 0; i < societyArray.Size(); ++i)
				{
					ISFSObject  societyData = societyArray.GetSFSObject(i);

					GameObject  obj = MyHelpTools.AddChild(m_Root, m_PrefabItem);
					// Four columns 192 apart and rows 95 down; cell 5 lands at column 1, row 1,
					// that is (192, -95), and sixteen cells fill four rows.
					obj.transform.localPosition = new Vector3(i%4 * 192, i/4 * -95, 0);
					SocietyItem  item = obj.GetComponent<SocietyItem>();
					item.SetData(societyData);
					m_SocietyList.Add(item);
				}
			}
			else
			{
				// A failed query gives the paging back and says why.
				m_ButtonLast.isEnabled = (m_CurrPage > 1);
				m_ButtonNext.isEnabled = (m_CurrPage < m_MaxPage);
				UIViewportManager.Instance.MessageBox(outData.GetUtfString(ParamKey.MESSAGE));
			}
		}
	}    	
}
