/*
 * Login panel. It restores the saved account, and the saved password if the keep toggle is on. It
 * sends the credentials with device details through SendToGlobal and reacts to the login or
 * registration reply. m_LoginState and the disabled button block a second request while one is
 * pending. On success the panel slides back, and when the tween ends it may open the nickname box
 * and then destroys itself.
 */
using UnityEngine;

using Sfs2X.Entities.Data;
using Sfs2X.Core;
using Sfs2X.Requests;

public class LoginBox : UIViewportItem {

	public UIInput m_InputAccount;
	public UIInput m_InputPassword;
	public UIToggle m_ToggleKeep;
	public UILabel m_LabelSelfWeb;
	public UIButtonTexture m_ButtonLogin;
	public GameObject m_RegiestBox;
	public GameObject m_CreateNameBox;
	/// <summary>
	/// True from the moment a request is sent until the login reply arrives. An empty field clears
	/// it at once.
	/// </summary>
	private bool m_LoginState;
	
	// Use this for initialization
	void Start () {
			
		if (m_ToggleKeep != null)
		{
		// The keep toggle is stored as 2 for on and 1 for off. A missing key defaults to 1, so the
		// toggle starts off.
		m_ToggleKeep.value=PlayerPrefs.GetInt("LoginToggleKeep",1)==2;
		}
		if (PlayerPrefs.HasKey ("Account")) {
			m_InputAccount.value=PlayerPrefs.GetString("Account");
		}

		if (m_ToggleKeep != null && m_ToggleKeep.value) {
			// Falls back to the literal "Password" when no password has been saved.
			m_InputPassword.value=PlayerPrefs.GetString("Password","Password");
		}

		m_LabelSelfWeb.text=SmartFoxConnection.Instance.SystemInfo.GetUtfString("Website");



		// Slides the box from the origin up 600 units over one second. CloseLoginBox tweens it
		// back to zero.
		TweenPosition tween = TweenPosition.Begin(gameObject,1f,Vector3.up*600);
		tween.from = Vector3.zero;
		tween.method=UITweener.Method.EaseInOut;
	}

	public void ToggleKeepChange(UIToggle _choice)
	{
		PlayerPrefs.SetInt ("LoginToggleKeep", _choice.value ? 2 : 1);
		Debug.Log ("单选按钮 2 状态改变"+_choice.value.ToString());
	}
	public void OnRegiest(){
		UIViewportManager.Instance.CreateChildViewport<RegiestBox>(m_RegiestBox);
	}
	
	public void OnLogin(){
		if (m_LoginState)
		{
		return;
		}
		m_LoginState=true;
		if(m_InputAccount.value==string.Empty||m_InputPassword.value==string.Empty){
			UIViewportManager.Instance.MessageBox(string.Format("请输入完整的帐号和密码."),null);
			m_LoginState=false;
			return;
		}
		// Only a failed login reply re-enables the button; on success the box closes instead.
		m_ButtonLogin.isEnabled=false;
		
		
		
		string deviceType = string.Empty;
		// Any reachability other than LAN, including no connection, is tagged "(mobile)".
		if (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork) {
			deviceType="(wifi)";
		}else{
			deviceType="(mobile)";
		}
		
		ISFSObject parameter = SFSObject.NewInstance();
		// Newlines, spaces, tabs and carriage returns are removed everywhere in the string, not
		// only at the ends. The same stripping is applied when the values are saved to
		// PlayerPrefs.
		parameter.PutUtfString(ParamKey.USER_ACCOUNT,m_InputAccount.value.Replace("\n","").Replace(" ","").Replace("\t","").Replace("\r", ""));
		parameter.PutUtfString(ParamKey.USER_PASSWORD,m_InputPassword.value.Replace("\n","").Replace(" ","").Replace("\t","").Replace("\r", ""));
		parameter.PutUtfString(ParamKey.DEVICE_NAME,SystemInfo.deviceName+deviceType);
		parameter.PutUtfString(ParamKey.DEVICE_PLATFORM,Application.platform.ToString());
		parameter.PutUtfString(ParamKey.DEVICE_IDENTIFIERI,SystemInfo.deviceUniqueIdentifier);

		
		SendToGlobal(RequestCode.GAME_CLIENT_LOGIN,parameter);
		Debug.Log("开始登录:"+Time.time);
	}
	
	protected override void OnExtensionResponse(BaseEvent evt) {
		string cmd = (string)evt.Params [ParamKey.COMMAND];
		
		if (cmd == RequestCode.GAME_CLIENT_LOGIN) {
			m_LoginState=false;
			ISFSObject responseParams = (Sfs2X.Entities.Data.ISFSObject)evt.Params [ParamKey.PARAMS];
			
			if (responseParams.GetBool(ParamKey.SUCCESS)) {
			
				Debug.Log("成功登录:"+Time.time);
				
				PlayerPrefs.SetString("Account",m_InputAccount.value.Replace("\n","").Replace(" ","").Replace("\t","").Replace("\r", ""));

				if(m_ToggleKeep != null && m_ToggleKeep.value){
					PlayerPrefs.SetString("Password",m_InputPassword.value.Replace("\n","").Replace(" ","").Replace("\t","").Replace("\r", ""));
				}
				
				// The USER_PHONE field of the self data is parsed as the head index; a missing or
				// non-numeric value stores 0.
				string  strHeadIndex= SmartFoxConnection.Instance.SelfData.GetUtfString(ParamKey.USER_PHONE);

				int lastHeadIndex=0;
				if (!int.TryParse(strHeadIndex,out lastHeadIndex))
				{
				lastHeadIndex=0;
				}
				
				PlayerPrefs.SetInt("LastHeadIndex",lastHeadIndex);
				
				CloseLoginBox();
				
				
			} else {
				m_ButtonLogin.isEnabled=true;
				UIViewportManager.Instance.MessageBox(responseParams.GetUtfString(ParamKey.MESSAGE),null);
			}
			
		}

		// A successful registration reply, which RegiestBox triggers, also closes this panel.
		if (cmd == RequestCode.GAME_CLIENT_REGIEST) {
			ISFSObject responseParams = (Sfs2X.Entities.Data.ISFSObject)evt.Params [ParamKey.PARAMS];
			if (responseParams.GetBool(ParamKey.SUCCESS)) {
				CloseLoginBox();
			}
		}

	}

	private void CloseLoginBox(){
		TweenPosition tween = TweenPosition.Begin(gameObject,1f,Vector3.zero);
		tween.method=UITweener.Method.EaseInOut;
		// RealCloseBox runs only after the one-second slide finishes.
		tween.SetOnFinished(RealCloseBox);
	}

	private void RealCloseBox(){

		ISFSObject selfData = SmartFoxConnection.Instance.SelfData;
		// A nickname equal to "nickname", or equal to the account, counts as unset. In that case
		// the create-name box opens before this box is destroyed.
		if(selfData.GetUtfString(ParamKey.USER_NICKNAME)=="nickname"||selfData.GetUtfString(ParamKey.USER_NICKNAME)==selfData.GetUtfString(ParamKey.USER_ACCOUNT)){
			UIViewportManager.Instance.CreateChildViewport<MainMenuCreateNameBox>(m_CreateNameBox);
		}
		UIViewportManager.Instance.DestroyChildViewport(this); 
	}




}
