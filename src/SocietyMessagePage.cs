/*
 * Pages through the player's messages, six per request, listing them as SocietyMessageItem rows
 * beside a detail pane of sender, text and time. QueryMessageList clears the rows and disables the
 * paging buttons before each request; the list reply rebuilds rows and paging and fills the pane
 * with the first message, or blanks it when the page is empty. Deleting all messages asks for
 * confirmation first, and only the yes delegate sends that request.
 */
using UnityEngine;
using System.Collections.Generic;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;
using Sfs2X.Util;

public class SocietyMessagePage : SocietyPageBase
{
	public GameObject   m_Root;
	public GameObject   m_PrefabItem;
	public UILabel		m_LabelSender;
	public UILabel		m_LabelInfo;
	public UILabel		m_LabelTime;
	public UIButton     m_ButtonLast;
	public UIButton     m_ButtonNext;
	public UILabel		m_LabelPage;
	
	private	int	m_CurrPage = 1;
	private	int	m_MaxPage = 1;
	private	List<SocietyMessageItem>	m_MessageList = new List<SocietyMessageItem>();
	
	#region MonoBehaviour
	protected	void	Start()	{
	}
	#endregion

	public override void StartPage(MainMenuSocietyBox _mgr)
	{
		Mgr = _mgr;

		QueryMessageList();
		
		Debug.Log(gameObject.name + "执行一次:public override void StartPage(MainMenuSocietyBox _mgr);");
	}
	public override void EndedPage()
	{
	}

	/// <summary>
	/// Fills the detail pane from one message row; called for the first row of each page and again
	/// whenever a row is clicked.
	/// </summary>
	public void ShowMessage(ISFSObject _mes)
	{
		m_LabelSender.text = "发件人:" + _mes.GetUtfString("SendName");
		m_LabelInfo.text = _mes.GetUtfString("MessageInfo");
		m_LabelTime.text = "时间:" + _mes.GetUtfString("R_Time");
	}

	public void OnLastPage()
	{
		if (m_CurrPage > 1)
		{
			m_CurrPage -= 1;
			QueryMessageList();
		}
	}
	public void OnNextPage()
	{
		if (m_CurrPage < m_MaxPage)
		{
			m_CurrPage += 1;
			QueryMessageList();
		}
	}
	
	void  QueryMessageList()
	{
		m_ButtonLast.isEnabled = false;
		m_ButtonNext.isEnabled = false;
		
		foreach (SocietyMessageItem item in m_MessageList)
		{
			MyHelpTools.ToDoDestroy(item.gameObject);
		}
		m_MessageList.Clear();
		
		ISFSObject  sendData = SFSObject.NewInstance();
		sendData.PutInt("Page", m_CurrPage);
		// Six per page matches the six row slots laid out in OnExtensionResponse.
		sendData.PutInt("Items", 6);
		SendToGlobal(RequestCode.USER_MESSAGE_LIST, sendData);
	}
	
    /// <summary>
    /// Both delegates are given, but DeleteAllNo does nothing, so declining only closes the prompt.
    /// </summary>
    public void  DeleteAllMessages()
    {
        UIViewportManager.Instance.MessageBox("确定要删除所有消息吗?",
            new  EventDelegate(DeleteAllYes), new  EventDelegate(DeleteAllNo));
    }
    void  DeleteAllYes()
    {
        ISFSObject  sendData = SFSObject.NewInstance();
        // The request carries the current page number but no item count.
        sendData.PutInt("Page", m_CurrPage);
        SendToGlobal(RequestCode.USER_MESSAGE_DELETE_ALL, sendData);
    }
    void  DeleteAllNo()
    {
    }
    
    protected override void OnExtensionResponse(BaseEvent evt)
    {
        string cmd = (string)evt.Params[ParamKey.COMMAND];
        if (cmd == RequestCode.USER_MESSAGE_LIST)
        {
            ISFSObject outData = (ISFSObject)evt.Params[ParamKey.PARAMS];
            if (outData.GetBool(ParamKey.SUCCESS))
            {
                int page = outData.GetInt("Page");
                int items = outData.GetInt("Items");
                long count = outData.GetLong("Count");
                // Example: count 13, items 6 gives 12 / 6 + 1 = 3 pages, and count 12 gives 2.
                m_MaxPage = (int)((count - 1) / items + 1);

                m_ButtonLast.isEnabled = (page > 1);
                m_ButtonNext.isEnabled = (page < m_MaxPage);
                m_LabelPage.text = string.Format("{0}/{1}", page, m_MaxPage);

                ISFSArray messageArray = outData.GetSFSArray("Messages");
                for (int i = 0; i < messageArray.Size(); ++i)
                {
                    ISFSObject messageData = messageArray.GetSFSObject(i);

                    GameObject obj = MyHelpTools.AddChild(m_Root, m_PrefabItem);
                    // One column with rows 56 apart; the modulo keeps rows within six slots, so
                    // the sixth row (i 5) sits at -280.
                    obj.transform.localPosition = new Vector3(0, i % 6 * -56, 0);
                    SocietyMessageItem item = obj.GetComponent<SocietyMessageItem>();
                    item.SetData(this, messageData);
                    m_MessageList.Add(item);
                }
                // An empty page clears the pane so it does not keep showing a message from the
                // previous page.
                if (messageArray.Size() <= 0)
                {
                    m_LabelSender.text = string.Empty;
                    m_LabelInfo.text = string.Empty;
                    m_LabelTime.text = string.Empty;
                }
                else
                {
                    ShowMessage(messageArray.GetSFSObject(0));
					// Marks the first row's toggle as selected to match the pane, which now shows
					// that row.
					m_MessageList[0].GetComponent<UIToggle>().value = true;
                }
            }
        }

        // Checked separately from the list reply; only the server's message is shown, and the list
        // is not queried again here.
        if (cmd == RequestCode.USER_MESSAGE_DELETE_ALL)
        {
            ISFSObject outData = (ISFSObject)evt.Params[ParamKey.PARAMS];
            UIViewportManager.Instance.MessageBox(outData.GetUtfString(ParamKey.MESSAGE));
        }
    }
}
