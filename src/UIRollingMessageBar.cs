/*
 * Shows server-broadcast rolling messages one at a time. Each GAME_ROLLING_MESSAGE response is
 * added to a queue. A message item is created only when no item is on screen. When an item
 * finishes, it calls RemoveBroadcastMessage, which shows the next queued message. The background
 * texture stays visible while a message is shown or queued.
 */
using UnityEngine;
using System.Collections.Generic;
using Sfs2X.Entities.Data;

public class UIRollingMessageBar : NetworkListener
{
	public GameObject m_MessageRoot;
	public GameObject m_MessageItem;
	public int m_Depth=1;
	public GameObject m_TextureBackground;
	
	private List<string> m_MessageList=new List<string>();
	private List<UIRollingMessageItem> m_ItemList=new List<UIRollingMessageItem>();
	
	void Start()
	{
		m_TextureBackground.SetActive(false);
	}

	//服务器广播的
	protected override void OnExtensionResponse (Sfs2X.Core.BaseEvent evt)
	{
		string cmd=(string)evt.Params[ParamKey.COMMAND];
		ISFSObject param=(ISFSObject)evt.Params[ParamKey.PARAMS];
		
		if (cmd==RequestCode.GAME_ROLLING_MESSAGE)
		{
			string message=param.GetUtfString(ParamKey.MESSAGE_INFO);
			
			// A message that arrives while another is scrolling waits in the queue in arrival
			// order.
			m_MessageList.Add(message);
			
			ShowFirstMessage();
		}
	}

	public void RemoveBroadcastMessage(UIRollingMessageItem _item)
	{
		m_ItemList.Remove(_item);
		
		// For example, if two messages arrived together, one is still queued when the first item
		// finishes. The background stays on, and ShowFirstMessage displays the second message.
		m_TextureBackground.SetActive(m_MessageList.Count>0);
		
		ShowFirstMessage();
	}

	/// <summary>
	/// 显示一条消息
	/// 一次只显示一条
	/// </summary>
	private void ShowFirstMessage()
	{
		// The check on m_ItemList keeps at most one item alive. The message is removed from the
		// queue only after its item has been set up.
		if (m_MessageList.Count>0 && m_ItemList.Count==0)
		{
			m_TextureBackground.SetActive(true);
			
			GameObject go=MyHelpTools.AddChild(m_MessageRoot,m_MessageItem);
			UIRollingMessageItem it=go.GetComponent<UIRollingMessageItem>();
			it.SetInfo(this,m_MessageList[0]);
			it.SetDepth(m_Depth);
			m_MessageList.RemoveAt(0);
			m_ItemList.Add(it);
		}
	}
}
