/*
 * Boot scene: it resolves the server address, passes the connection settings to
 * SmartFoxConnection, and waits for the application-version reply before loading the main menu
 * scene. Start picks the host for mobile or desktop and registers four listeners, which OnDestroy
 * removes. It also selects the local version string for the running platform. When the version
 * reply arrives, a maintenance state quits the app through a message box. A matching version
 * starts the async load whose progress Update shows. A mismatch offers or forces opening the
 * download URL.
 */
using UnityEngine;
using System.Collections;

using System.Net;
using System.Net.Sockets;
using System;
using System.Text
;
using Sfs2X.Entities.Data;

public class GameInstall : MonoBehaviour {
	//连接设置
	public bool  m_IsLocal;
	/// <summary>
	/// A host may be an IPv4 literal, which is used as is, or a name resolved through DNS at
	/// startup.
	/// </summary>
	public string  m_HostPC="www.baidu.com";
	public string  m_HostMobile="mobile.baidu.com";
	public int m_TcpPort=9933;
	public int m_WsPort=8888;
	public int m_WssPort=8843;
	public int m_HttpsPort=8443;
	public string  m_Zone="BasicExamples";
	public bool m_UseEncryption=false;
	public bool  m_isDebug=true;

	/// <summary>
	/// Set by loadScene. While it is non-null, Update writes its percentage to the info label every
	/// frame.
	/// </summary>
	private AsyncOperation async;
	
	public UILabel m_LabelInfo;
	
	public string m_VersionCodeWinOrOs="1.0.0.0";
	public string m_VersionCodeWeb="1.0.0.0";
	public string m_VersionCodeIOS="1.0.0.0";
	public string m_VersionCodeAndroid="1.0.0.0";
	
	/// <summary>
	/// Compared by exact string equality with the server's version code. Start fills it from one of
	/// the four per-platform fields above.
	/// </summary>
	private string m_VersionCode="1.0.0.0";

	private string m_VersionUrl=string.Empty;
	
	public string m_MobileRegiestSource="移动来源";
	
	// Use this for initialization
	void Start () {
		m_LabelInfo.text="应用程序初始化...";

		if(!Application.isMobilePlatform){

			// Desktop only. If the file is missing, it is created with a default spreader name,
			// and the version handler later reads that name back as the registration source.
			string inipath=Application.dataPath +"/../../from.txt";

			if(!System.IO.File.Exists(inipath)){
					Debug.Log("ini path:"+inipath);
				IniParser pi=new IniParser(inipath);
				pi.AddSetting("SpreaderInfo","SpreaderName","百度广告");
				pi.SaveSettings();
			}
		}

		// Local mode keeps loopback. Otherwise the first address DNS returns is used; for example,
		// a name that resolves to two addresses takes the first.
		string ipAdr = "127.0.0.1";
		if(m_IsLocal){
			ipAdr = "127.0.0.1";
		}else{
			if(Application.isMobilePlatform){

				if(RalvitorRegex.IsIPv4(m_HostMobile)){
					ipAdr=m_HostMobile;
				}else{

					try{
						IPAddress[] ip = Dns.GetHostAddresses(m_HostMobile);
						ipAdr=ip[0].ToString();
					}catch(SocketException){
						// Unresolved: the connection tries the name and reports the failure.
						ipAdr=m_HostMobile;
					}
				}
			}else{

				if(RalvitorRegex.IsIPv4(m_HostPC)){
					ipAdr=m_HostPC;
				}else{

					try{
						IPAddress[] ip = Dns.GetHostAddresses(m_HostPC)  ;
						ipAdr=ip[0].ToString();
					}catch(SocketException){
						ipAdr=m_HostPC;
					}
				}
			

			}
		}
		Debug.Log("连接线确定为:"+ipAdr);
		SmartFoxConnection.Instance.Install(ipAdr,m_TcpPort,m_WsPort,m_WssPort,m_HttpsPort,m_UseEncryption,m_Zone,m_isDebug);

		// -1 keeps the screen from sleeping. The frame rate is capped at 25, and the app keeps
		// running when it loses focus.
		Screen.sleepTimeout=-1;

		Application.targetFrameRate=25;

		Application.runInBackground =true;

		// Listeners are added only after Install. OnDestroy removes the same four handlers under
		// the same null check.
		if (SmartFoxConnection.Instance != null) {
			SmartFoxConnection.AddEventListener (Sfs2X.Core.SFSEvent.CONNECTION, OnConnection);
			SmartFoxConnection.AddEventListener (Sfs2X.Core.SFSEvent.CONNECTION_LOST, OnConnectionLost);
			SmartFoxConnection.AddEventListener (Sfs2X.Core.SFSEvent.EXTENSION_RESPONSE, OnExtensionResponse);
			SmartFoxConnection.AddEventListener (Sfs2X.Core.SFSEvent.LOGIN, OnLogin);
		}

		if(Application.platform==RuntimePlatform.WindowsPlayer)
		{
			MyHelpTools.SetScreenScale(1120,700,false);
		}
		// Windows and macOS players share one version string. Any other platform, including the
		// editors, falls through to the web version.
		if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.OSXPlayer) {
			m_VersionCode= m_VersionCodeWinOrOs;
		} else if (Application.platform == RuntimePlatform.Android) {
			m_VersionCode= m_VersionCodeAndroid;
		} else if (Application.platform == RuntimePlatform.IPhonePlayer) {
			m_VersionCode= m_VersionCodeIOS;
		} else {
			m_VersionCode= m_VersionCodeWeb;
		}

	}

	void  OnDestroy (){
		if (SmartFoxConnection.Instance != null) {
			SmartFoxConnection.RemoveEventListener (Sfs2X.Core.SFSEvent.CONNECTION, OnConnection);
			SmartFoxConnection.RemoveEventListener (Sfs2X.Core.SFSEvent.CONNECTION_LOST, OnConnectionLost);
			SmartFoxConnection.RemoveEventListener (Sfs2X.Core.SFSEvent.EXTENSION_RESPONSE, OnExtensionResponse);
			SmartFoxConnection.RemoveEventListener (Sfs2X.Core.SFSEvent.LOGIN, OnLogin);
		}
	}

	protected void OnConnection(Sfs2X.Core.BaseEvent evt) {
		bool success = (bool)evt.Params[ParamKey.SUCCESS];
		if (success) {
			// The ChangeLine flag only chooses which progress text is shown; both branches then
			// wait for later responses.
			if(SmartFoxConnection.Instance.ConnectionInfo.GetBool("ChangeLine")){
				m_LabelInfo.text="正在检查连接线路...";
			}else{
				m_LabelInfo.text="正在加载版本信息...";
			}


		} else {
			m_LabelInfo.text="服务器连接失败...";
			
		}
	}
	protected void OnConnectionLost(Sfs2X.Core.BaseEvent evt) {
		m_LabelInfo.text="服务器连接失败...";

	}
	
	protected void OnLogin(Sfs2X.Core.BaseEvent evt) {

	}
	
	protected void OnExtensionResponse(Sfs2X.Core.BaseEvent evt) {
		
		string cmd = (string)evt.Params[ParamKey.COMMAND];
		// Only the version reply is handled here; every other command is ignored.
		if(cmd==RequestCode.APPLICATION_VERSION){
			ISFSObject responseParams = (Sfs2X.Entities.Data.ISFSObject)evt.Params [ParamKey.PARAMS];
			

			// The registration source is stored in RegiestBox's static field before the
			// maintenance checks, so it is set even when the app then exits.
			if (Application.isMobilePlatform) {
				RegiestBox.m_RegiestSource = m_MobileRegiestSource;
			} else {

				string inipath=Application.dataPath +"/../../from.txt";

				if(System.IO.File.Exists(inipath)){
					IniParser pi=new IniParser(inipath);
					RegiestBox.m_RegiestSource=pi.GetSetting("SpreaderInfo","SpreaderName");

				}else{
					// When the file is missing, the platform name, such as WindowsPlayer, becomes
					// the source.
					RegiestBox.m_RegiestSource= Application.platform.ToString();
				}
			}

			string versioncode = responseParams.GetUtfString (ParamKey.VERSION_CODE);
			string versionurl = responseParams.GetUtfString (ParamKey.VERSION_URL);
			int versionopen = responseParams.GetInt (ParamKey.VERSION_STATE);
			int versionforce = responseParams.GetInt (ParamKey.VERSION_FORCE);
			string versiontime = responseParams.GetUtfString (ParamKey.VERSION_TIME);

			// VERSION_STATE values 1 and 2 both show a message box whose only button quits through
			// OnMaintenanceExit, and both return before any version comparison. Only value 1 puts
			// VERSION_TIME into the text.
			if (versionopen == 1) {
				UIViewportManager.Instance.MessageBox (string.Format ("系统维护中,预计维护完成时间为{0},给您带来不便敬请详解!", versiontime), new EventDelegate (OnMaintenanceExit));
				return;
			}
			if (versionopen == 2) {
				UIViewportManager.Instance.MessageBox (string.Format ("系统维护中,开机时间请留意官方网站公告,给您带来不便敬请详解!"), new EventDelegate (OnMaintenanceExit));
				return;
			}
			m_LabelInfo.text="加载版本信息完成...";

		
			// Stored for OnUpdateVersionOk, which opens it once the box is confirmed.
			m_VersionUrl = versionurl;
			if (versioncode == m_VersionCode) {

				StartCoroutine (loadScene());
			} else {
				// A positive VERSION_FORCE gives only the OK button, which opens the URL and
				// quits. Otherwise a cancel button lets the user go on to the menu through
				// OnUpdateVersionCancel. Any platform other than Windows, Android or iPhone shows
				// no box and only sets the maintenance text, so an outdated macOS build never
				// loads the menu.
				if(versionforce>0){
					if (Application.platform == RuntimePlatform.WindowsPlayer) {
						UIViewportManager.Instance.MessageBox (string.Format ("发现最新版本{0},点击确认后开始更新程序!", versioncode), new EventDelegate (OnUpdateVersionOk));
					} else if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
						UIViewportManager.Instance.MessageBox (string.Format ("发现最新版本{0},点击确认后开始更新程序!", versioncode), new EventDelegate (OnUpdateVersionOk));
					} else {
						m_LabelInfo.text="系统维护中,请等待系统更新...";
					}
				
				}
				else{
					if (Application.platform == RuntimePlatform.WindowsPlayer) {
						UIViewportManager.Instance.MessageBox (string.Format ("发现最新版本{0},是否现在更新程序!", versioncode), new EventDelegate (OnUpdateVersionOk), new EventDelegate (OnUpdateVersionCancel));
					} else if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
						UIViewportManager.Instance.MessageBox (string.Format ("发现最新版本{0},是否现在更新程序!", versioncode), new EventDelegate (OnUpdateVersionOk), new EventDelegate (OnUpdateVersionCancel));
					} else {
						m_LabelInfo.text="系统维护中,请等待系统更新...";
					}
				}

				
				
			}


			Debug.Log ("当前版本:"+versioncode+"="+versionforce.ToString()+"="+versionurl);
			
			
		}

	
		
	}

	void Update(){
		if (async != null) {
			int progress=(int)(async.progress*100);
			m_LabelInfo.text="正在加载游戏"+progress+"%...";

		}
	}

	IEnumerator loadScene() {
		
		// The stored handle is what Update polls; the coroutine only yields until the load
		// finishes.
		async = Application.LoadLevelAsync ("Main Menu");
		yield return async;
	}


	void OnTestMessagebox(){
		UIViewportManager.Instance.MessageBox (string.Format ("系统维护中,预计维护完成时间为{0},给您带来不便敬请详解!", "2015"), new EventDelegate (OnTestMessagebox));
	}

	void OnMaintenanceExit()
	{
		// Both exit paths call NotifExit before Application.Quit.
		SmartFoxConnection.NotifExit ();
		
		Application.Quit ();
	}

	void OnUpdateVersionOk()
	{
		if (m_VersionUrl.Contains ("://")) {
			Application.OpenURL (System.Uri.EscapeUriString (m_VersionUrl));
		} else {
			Application.OpenURL (System.Uri.EscapeUriString ("http://"+m_VersionUrl));
		}
		SmartFoxConnection.NotifExit ();
		Application.Quit ();
	}
	void OnUpdateVersionCancel()
	{

		StartCoroutine (loadScene());

	}
	
}
