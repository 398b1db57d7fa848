/*
 * Shows the player's own guild, as held in the shared MainMenuSocietyBox.SelfSociety object, and
 * handles leaving it. StartPage fills the labels once from that object, so they show whatever it
 * held at that moment. Leaving takes two steps: OnSocietyExit asks for confirmation, and only the
 * confirm delegate RealSocietyExit sends the exit request.
 */
using UnityEngine;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;
using Sfs2X.Util;

public class SocietyInfoPage : SocietyPageBase
{
	public UILabel  m_LabelName;
	public UILabel  m_LabelCaptain;
	public UILabel  m_LabelGold;
	public UILabel  m_LabelInfo;
	
	#region MonoBehaviour
	protected	void	Start()	{
	}
	#endregion	
	
	public override void StartPage(MainMenuSocietyBox _mgr)
	{
		Mgr = _mgr;
		
		m_LabelName.text = MainMenuSocietyBox.SelfSociety.GetUtfString("Name");
		m_LabelCaptain.text = MainMenuSocietyBox.SelfSociety.GetUtfString("CaptainName");
		m_LabelGold.text = MainMenuSocietyBox.SelfSociety.GetLong("Gold").ToString();
		m_LabelInfo.text = MainMenuSocietyBox.SelfSociety.GetUtfString("Info");
	}

	public override void EndedPage()
	{		
	}

	public void OnSocietyExit()
	{
		string  str = string.Format("你确定要退出{0}公会吗?", MainMenuSocietyBox.SelfSociety.GetUtfString("Name"));
		// The null second delegate means declining just closes the prompt with nothing sent.
		UIViewportManager.Instance.MessageBox(str, new EventDelegate(RealSocietyExit), null);
	}
	void  RealSocietyExit()
	{
		ISFSObject  sendData = SFSObject.NewInstance();
		sendData.PutUtfString("Name", MainMenuSocietyBox.SelfSociety.GetUtfString("Name"));
		SendToGlobal(RequestCode.SOCIETY_EXIT, sendData);
	}


	protected override void  OnExtensionResponse(BaseEvent evt)
	{
		string  cmd = (string)evt.Params[ParamKey.COMMAND];
		if (cmd == RequestCode.SOCIETY_EXIT)
		{
			ISFSObject  outData = (ISFSObject)evt.Params[ParamKey.PARAMS];
			// Only the server's message is shown; SelfSociety is left as it was.
			UIViewportManager.Instance.MessageBox(outData.GetUtfString(ParamKey.MESSAGE));
		}
	}    	
}
