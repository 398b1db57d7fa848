/*
 * Edits the guild notice: Start loads the current text from MainMenuSocietyBox.SelfSociety, OnOK
 * sends the new text if it has at least 16 characters, and a successful reply writes it back into
 * SelfSociety so pages that read that object later show it. The box closes after any reply.
 */
using UnityEngine;
using Sfs2X;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;
using Sfs2X.Util;
using Sfs2X.Core;

public class SocietyUpdateInfoBox : UIViewportItem
{
	public	UIInput  m_InputInfo;
	
	#region MonoBehaviour
	protected	void	Start()	{
		m_InputInfo.value = MainMenuSocietyBox.SelfSociety.GetUtfString("Info");
	}
	#endregion	
	
	public void OnBoxClose()
	{
		UIViewportManager.Instance.DestroyChildViewport(this);
	}

	public void OnOK()
	{
		if (m_InputInfo.value.Length < 16)
		{
			UIViewportManager.Instance.MessageBox("公会公告不得少于16个字符.");
			return;
		}
		
		ISFSObject  data = SFSObject.NewInstance();
		data.PutUtfString("Name", MainMenuSocietyBox.SelfSociety.GetUtfString("Name"));
		data.PutUtfString("Info", m_InputInfo.value);
		SendToGlobal(RequestCode.SOCIETY_UPDATE_INFO, data);
	}

	protected override void OnExtensionResponse(BaseEvent evt)
	{
		string cmd = (string)evt.Params[ParamKey.COMMAND];
		if (cmd == RequestCode.SOCIETY_UPDATE_INFO)
		{
			ISFSObject  outData = (ISFSObject)evt.Params[ParamKey.PARAMS];
			if (outData.GetBool(ParamKey.SUCCESS))
			{
				// Updated only on success, so a refused notice leaves the shared copy as it was.
				MainMenuSocietyBox.SelfSociety.PutUtfString("Info", m_InputInfo.value);
			}
			UIViewportManager.Instance.MessageBox(outData.GetUtfString(ParamKey.MESSAGE));
			
			OnBoxClose();
		}
	}    
}
