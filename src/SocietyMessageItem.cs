/*
 * One row in the message list, showing sender and text. It keeps a back reference to its
 * SocietyMessagePage so OnDetails can have the page show this row's full message, time included,
 * in the page's detail pane.
 */
using UnityEngine;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;
using Sfs2X.Util;

public class SocietyMessageItem : MonoBehaviour
{
	public	UILabel	m_LabelSender;
	public	UILabel	m_LabelMessage;

	private ISFSObject			m_MessageData;
	private	SocietyMessagePage	m_Page;

	#region MonoBehaviour
	protected	void	Start()	{
	}
	#endregion	
	
	public void SetData(SocietyMessagePage _page, ISFSObject _data)
	{
		m_Page = _page;
		m_MessageData = _data;

		m_LabelSender.text = "发件人:" + _data.GetUtfString("SendName");
		m_LabelMessage.text = _data.GetUtfString("MessageInfo");
	}

	public void OnDetails()
	{
		m_Page.ShowMessage(m_MessageData);
	}
}
