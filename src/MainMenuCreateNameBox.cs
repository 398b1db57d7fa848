/*
 * Nickname and sex form. Start preselects the sex toggle from the player's data. OnBoxOK trims the
 * name, checks its length and sends a change request. The reply either closes the box or shows the
 * server's message.
 */
using UnityEngine;

using Sfs2X.Entities.Data;
using Sfs2X.Core;
using Sfs2X.Requests;

public class MainMenuCreateNameBox : UIViewportItem {

	public UIInput m_InputName;
	public UIToggle[] m_ToggleSex;
	// Use this for initialization
	void Start () {

		ISFSObject selfData=SmartFoxConnection.Instance.SelfData;

		// Any other value, including null, selects the second toggle.
		if(selfData.GetUtfString(ParamKey.USER_SEX)=="男"){
			m_ToggleSex[0].value=true;
		}else{
			m_ToggleSex[1].value=true;
		}

	}

	protected override void OnExtensionResponse(BaseEvent evt) {
		string cmd = (string)evt.Params [ParamKey.COMMAND];
		if (cmd == RequestCode.USER_NAME_CHANGE) {
			ISFSObject responseParams = (Sfs2X.Entities.Data.ISFSObject)evt.Params [ParamKey.PARAMS];
			if (responseParams.GetBool(ParamKey.SUCCESS)) {
				OnBoxClose();
			}
			else{
			UIViewportManager.Instance.MessageBox (responseParams.GetUtfString(ParamKey.MESSAGE), null);
			}
		}

	}


	public void OnBoxClose(){
		UIViewportManager.Instance.DestroyChildViewport(this);

	}
	
	public void OnBoxOK(){
	
		m_InputName.value = m_InputName.value.Trim();

		// Length is counted after trimming, and only 2 to 16 characters pass. For example, " a "
		// trims to "a" and is rejected.
		if (m_InputName.value.Length < 2) {
			UIViewportManager.Instance.MessageBox (string.Format ("新昵称长度有误，至少需要2个字符。"), null);
			return;
		}
		
		if (m_InputName.value.Length > 16) {
			UIViewportManager.Instance.MessageBox (string.Format ("新昵称长度有误，不得超过16个字符。"), null);
			return;
		}

		ISFSObject paramsp = SFSObject.NewInstance ();
		paramsp.PutUtfString(ParamKey.USER_NICKNAME,m_InputName.value);
		
		// Only the first toggle is read; when it is off, the second value is sent.
		if(m_ToggleSex[0].value){

		paramsp.PutUtfString(ParamKey.USER_SEX,"男");
		
		}else{
		paramsp.PutUtfString(ParamKey.USER_SEX,"女");
		
		}

		SendToGlobal (RequestCode.USER_NAME_CHANGE,paramsp);
	}


}
