using UnityEngine;

using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;

/// <summary>
/// The one connection to the server. Created on first access of Instance on an object that
/// survives scene loads; it owns the SmartFox client and pumps its events every frame. Its own
/// listeners are registered before anyone else's, so SelfData, SystemInfo and the login data are
/// filled before the other listeners see the same event.
/// </summary>
public class SmartFoxConnection : NetworkListener
{
	private static SmartFoxConnection m_Singleton = null;
	public static SmartFoxConnection Instance
	{
		get
		{
			if (m_Singleton == null)
			{
				GameObject go = new GameObject("SmartFoxConnection");
				DontDestroyOnLoad(go);
				m_Singleton = go.AddComponent<SmartFoxConnection>();
				m_Singleton.Init();
			}
			return m_Singleton;
		}
	}

	/// <summary>
	/// Set when the server kicks this login (the account logged in elsewhere).
	/// </summary>
	public static bool IsKickState { get; private set; }

	private SmartFox m_SmartFox;
	private string m_Zone = string.Empty;
	private EventDelegate m_GameSync;

	private ISFSObject m_SelfData = SFSObject.NewInstance();
	private ISFSObject m_SystemInfo = SFSObject.NewInstance();
	private ISFSObject m_ConnectionInfo = SFSObject.NewInstance();
	private int m_MainCode = 0;

	/// <summary>
	/// The player's record, from the last reply that carried userdata.
	/// </summary>
	public ISFSObject SelfData { get { return m_SelfData; } }
	public ISFSObject SystemInfo { get { return m_SystemInfo; } }
	/// <summary>
	/// The zone login's data (MainCode, ChangeLine, SystemInfo).
	/// </summary>
	public ISFSObject ConnectionInfo { get { return m_ConnectionInfo; } }
	/// <summary>
	/// OR-ed into every request's check code.
	/// </summary>
	public int MainCode { get { return m_MainCode; } }

	public bool IsConnected { get { return m_SmartFox.IsConnected; } }

	private void Init()
	{
		IsKickState = false;
		m_SmartFox = new SmartFox(false);
		m_SmartFox.AddEventListener(SFSEvent.CONNECTION, OnConnection);
		m_SmartFox.AddEventListener(SFSEvent.LOGIN, OnLogin);
		m_SmartFox.AddEventListener(SFSEvent.ROOM_JOIN, OnJoinRoom);
		m_SmartFox.AddEventListener(SFSEvent.EXTENSION_RESPONSE, OnExtensionResponse);
	}

	// Hides NetworkListener's Awake and OnDestroy: this object registers in Init.
	void Awake()
	{
	}

	void Update()
	{
		m_SmartFox.ProcessEvents();
	}

	void OnDestroy()
	{
		if (m_SmartFox.IsConnected)
		{
			m_SmartFox.Disconnect();
		}
	}

	/// <summary>
	/// Connects over TCP; the WebSocket/HTTPS ports and encryption are not used by this client.
	/// </summary>
	public void Install(string _host, int _tcpPort, int _wsPort, int _wssPort, int _httpsPort, bool _useEncryption, string _zone, bool _debug)
	{
		m_Zone = _zone;
		m_SmartFox.Debug = _debug;
		m_SmartFox.Connect(_host, _tcpPort);
	}

	public SmartFox GetSmartFox()
	{
		return m_SmartFox;
	}

	public Room GetLastJoinRoom()
	{
		return m_SmartFox.LastJoinedRoom;
	}

	/// <summary>
	/// _sync runs when a room other than the lobby is joined; null clears it.
	/// </summary>
	public void SetGameSync(EventDelegate _sync)
	{
		m_GameSync = _sync;
	}

	public static void AddEventListener(string _type, EventListenerDelegate _listener)
	{
		Instance.m_SmartFox.AddEventListener(_type, _listener);
	}

	public static void RemoveEventListener(string _type, EventListenerDelegate _listener)
	{
		if (m_Singleton != null)
		{
			m_Singleton.m_SmartFox.RemoveEventListener(_type, _listener);
		}
	}

	/// <summary>
	/// The player leaves: the connection is closed, so the server logs the user out.
	/// </summary>
	public static void NotifExit()
	{
		if (m_Singleton != null && m_Singleton.m_SmartFox.IsConnected)
		{
			m_Singleton.m_SmartFox.Disconnect();
		}
	}

	protected override void OnConnection(BaseEvent evt)
	{
		if ((bool)evt.Params[ParamKey.SUCCESS])
		{
			// Guest login to the zone: the player's own login is a GAME_CLIENT_LOGIN request.
			m_SmartFox.Send(new LoginRequest("", "", m_Zone));
		}
	}

	private void OnLogin(BaseEvent evt)
	{
		m_ConnectionInfo = (ISFSObject)evt.Params[ParamKey.DATA];
		m_MainCode = m_ConnectionInfo.GetInt("MainCode");
		m_SystemInfo = m_ConnectionInfo.GetSFSObject("SystemInfo");
		SendToGlobal(RequestCode.APPLICATION_VERSION, null);
	}

	protected override void OnJoinRoom(BaseEvent evt)
	{
		Room room = evt.Params[ParamKey.ROOM_OBJ] as Room;
		if (room.Name != "Lobby" && m_GameSync != null)
		{
			m_GameSync.Execute();
		}
	}

	protected override void OnExtensionResponse(BaseEvent evt)
	{
		string cmd = (string)evt.Params[ParamKey.COMMAND];
		ISFSObject param = (ISFSObject)evt.Params[ParamKey.PARAMS];
		if (param.ContainsKey(ParamKey.USER_DATA) && (cmd == RequestCode.GAME_CLIENT_LOGIN || cmd == RequestCode.GAME_CLIENT_REGIEST || param.ContainsKey(ParamKey.SELF_DATA_CHANGE)))
		{
			m_SelfData = param.GetSFSObject(ParamKey.USER_DATA);
		}
		if (cmd == RequestCode.USER_LOGIN_LISTEN)
		{
			IsKickState = true;
			if (UIViewportManager.Instance != null)
			{
				UIViewportManager.Instance.MessageBox(param.GetUtfString(ParamKey.MESSAGE), new EventDelegate(OnKickExit));
			}
			else
			{
				OnKickExit();
			}
		}
	}

	void OnKickExit()
	{
		Application.Quit();
	}
}
