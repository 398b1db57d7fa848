/*
 * Shows one guild's name, captain, gold and notice in a popup and lets the player ask to join that
 * guild. SetData must be called before OnJoin, because the join request reads the guild name from
 * the stored row. The box subscribes to extension responses itself for its whole lifetime and
 * reacts only to the join command, re-enabling the button and showing the server's message.
 */
using UnityEngine;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;
using Sfs2X.Util;

public class SocietyInfoBox : UIViewportItem
{
	public UILabel  m_LabelName;
	public UILabel  m_LabelCaptain;
	public UILabel  m_LabelGold;
	public UILabel  m_LabelInfo;
	public UIButton m_ButtonJoin;
	
	/// <summary>
	/// Row handed in by SetData; OnJoin reads its "Name" key when building the request.
	/// </summary>
	private ISFSObject  m_SocietyData;
	
	#region MonoBehaviour
	void  Awake()
	{
		SmartFoxConnection.AddEventListener(SFSEvent.EXTENSION_RESPONSE, OnExtensionResponse);
	}
	void  OnDestroy()
	{
		SmartFoxConnection.RemoveEventListener(SFSEvent.EXTENSION_RESPONSE, OnExtensionResponse);
	}
	protected	void	Start()	{
	}
	#endregion

	public void SetData(ISFSObject _data)
	{
		m_SocietyData = _data;
		
		m_LabelName.text = _data.GetUtfString("Name");
		m_LabelCaptain.text = _data.GetUtfString("CaptainName");
		m_LabelGold.text = _data.GetLong("Gold").ToString();
		m_LabelInfo.text = _data.GetUtfString("Info");
	}

	public void OnBoxClose()
	{
		UIViewportManager.Instance.DestroyChildViewport(this);
	}
	public void OnJoin()
	{
		// Stays disabled until the join reply arrives, so repeated clicks cannot send more
		// requests; OnExtensionResponse turns it back on whatever the outcome.
		m_ButtonJoin.isEnabled = false;
		
		ISFSObject  data = SFSObject.NewInstance();
		data.PutUtfString("Name", m_SocietyData.GetUtfString("Name"));
		SendToGlobal(RequestCode.SOCIETY_JOIN, data);
	}
	
	protected override void  OnExtensionResponse(BaseEvent evt)
	{
		string  cmd = (string)evt.Params[ParamKey.COMMAND];
		if (cmd == RequestCode.SOCIETY_JOIN)
		{
			m_ButtonJoin.isEnabled = true;
			
			ISFSObject  outData = (ISFSObject)evt.Params[ParamKey.PARAMS];
			UIViewportManager.Instance.MessageBox(outData.GetUtfString(ParamKey.MESSAGE));
		}
	}    
}
