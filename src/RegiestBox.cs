/*
 * Registration form. It validates the inputs and sends the account, nickname, password, sex,
 * device details and registration source to the server. On success it saves the credentials so the
 * login box can restore them, then closes.
 */
using UnityEngine;

using Sfs2X.Entities.Data;
using Sfs2X.Core;
using Sfs2X.Requests;

public class RegiestBox : UIViewportItem {

	public UIInput m_InputAccount;
	public UIInput m_InputNickname;
	public UIInput m_InputPassword1;
	public UIInput m_InputPassword2;
	public UIToggle m_ToggleSex1;
	public UIToggle m_ToggleSex2;
	/// <summary>
	/// Static, so GameInstall can set it before this box exists. It is sent with every
	/// registration.
	/// </summary>
	public static string m_RegiestSource="注册来源";
	// Use this for initialization
	void Start () {
			
	}
	public void OnButtonBack(){
		UIViewportManager.Instance.DestroyChildViewport(this);
	}
	
	public void OnButtonOK(){
	
		// Account and password lengths are counted after removing whitespace characters. For
		// example, "ab c d e" counts as 5 and is rejected.
		if (m_InputAccount.value.Replace("\n","").Replace(" ","").Replace("\t","").Replace("\r", "").Length<6) {
			UIViewportManager.Instance.MessageBox ("您的帐号不能低于6位字母或数字!", null);
			return;
		}
		if (string.IsNullOrEmpty (m_InputNickname.value.Replace("\n","").Replace(" ","").Replace("\t","").Replace("\r", ""))) {
			UIViewportManager.Instance.MessageBox ("您的昵称不能为空,请重新输入!", null);
			return;
		}

		// Unlike the other checks, this one uses the raw input with spaces included, so 9 or more
		// characters fail.
		if (m_InputNickname.value.Length>8) {
			UIViewportManager.Instance.MessageBox ("您的昵称不能大于于6个字符!", null);
			return;
		}

		if (m_InputPassword1.value.Replace("\n","").Replace(" ","").Replace("\t","").Replace("\r", "").Length<6) {
			UIViewportManager.Instance.MessageBox ("您的密码不能低于6位字母或数字!", null);
			return;
		}
		// The passwords are compared raw, so a trailing space in only one field fails here even
		// though the stripped values would match.
		if (m_InputPassword1.value != m_InputPassword2.value) {
			UIViewportManager.Instance.MessageBox ("您输入的两个密码不一致,请重新输入!", null);
			return;
		}
		string deviceType = string.Empty;
		if (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork) {
			deviceType="(wifi)";
		}else{
			deviceType="(mobile)";
		}
		ISFSObject parameter = SFSObject.NewInstance();
		parameter.PutUtfString(ParamKey.USER_ACCOUNT,m_InputAccount.value.Replace("\n","").Replace(" ","").Replace("\t","").Replace("\r", ""));
		parameter.PutUtfString(ParamKey.USER_NICKNAME,m_InputNickname.value.Replace("\n","").Replace(" ","").Replace("\t","").Replace("\r", ""));
		parameter.PutUtfString(ParamKey.USER_PASSWORD,m_InputPassword1.value.Replace("\n","").Replace(" ","").Replace("\t","").Replace("\r", ""));
		parameter.PutUtfString(ParamKey.USER_SEX,m_ToggleSex1.value?"男":"女");
		parameter.PutUtfString(ParamKey.DEVICE_NAME,SystemInfo.deviceName+deviceType);
		// The parent code sent is always "admin".
		parameter.PutUtfString(ParamKey.USER_PARENT_CODE, "admin");
		parameter.PutUtfString(ParamKey.DEVICE_PLATFORM,Application.platform.ToString());
		parameter.PutUtfString(ParamKey.DEVICE_IDENTIFIERI,SystemInfo.deviceUniqueIdentifier);
		parameter.PutUtfString(ParamKey.USER_REGIEST_SOURCE,m_RegiestSource);
		SendToGlobal(RequestCode.GAME_CLIENT_REGIEST,parameter);


	}
	
	protected override void OnExtensionResponse(BaseEvent evt) {
		string cmd = (string)evt.Params [ParamKey.COMMAND];
		
		if (cmd == RequestCode.GAME_CLIENT_REGIEST) {
			ISFSObject responseParams = (Sfs2X.Entities.Data.ISFSObject)evt.Params [ParamKey.PARAMS];
			if (responseParams.GetBool(ParamKey.SUCCESS)) {
				
				
				PlayerPrefs.SetString("Account",m_InputAccount.value.Replace("\n","").Replace(" ","").Replace("\t","").Replace("\r", ""));
				
				
				PlayerPrefs.SetString("Password",m_InputPassword1.value.Replace("\n","").Replace(" ","").Replace("\t","").Replace("\r", ""));
				
				
				PlayerPrefs.SetInt("LoginToggleAuto",1);
				
				// Setting the keep flag to 2 makes LoginBox's Start turn the toggle on and restore
				// the saved password.
				PlayerPrefs.SetInt("LoginToggleKeep",2);
				
				

				// LoginBox's own handler for the same reply closes the login panel as well.
				UIViewportManager.Instance.DestroyChildViewport(this);
				
				
			} else {
				UIViewportManager.Instance.MessageBox(responseParams.GetUtfString(ParamKey.MESSAGE),null);
			}
			
		}
		
	}




}
