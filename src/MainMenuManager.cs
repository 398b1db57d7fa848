/*
 * Drives the main menu scene. On start it plays background music, clears game sync and, if a
 * connection exists, joins the lobby a quarter second later. Joining the lobby when no user
 * database id is stored opens the login box, and a failed room join retries the lobby join after
 * five seconds. ToChildRoom records the chosen room and asks the server to join it; a successful
 * reply for the animal party group loads that group's loading scene. Quit attempts, from keys or
 * from the application, go through a confirmation box whose answers set t_create_exit_box.
 */
using System;
using UnityEngine;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;

public class MainMenuManager : NetworkListener
{
    public GameObject m_LoginBox;
    public GameObject m_SocietyBox;
    public GameObject m_SocietyJoinBox;
    /// <summary>
    /// Set while an exit confirmation is open or a confirmed quit is under way. OnApplicationQuit
    /// uses it to cancel and ask only once.
    /// </summary>
    private bool t_create_exit_box = false;

    /// <summary>
    /// Holds the room picked last in ToChildRoom. The field is static, so the value stays readable
    /// after the scene changes.
    /// </summary>
    private static string ms_SelectRoomName = string.Empty;
    public static string SelectRoomName
    {
        get { return MainMenuManager.ms_SelectRoomName; }
        private set { MainMenuManager.ms_SelectRoomName = value; }
    }
    void Start()
    {
        GameAudioManager.Instance.PlayerBackground(0, true);
        SmartFoxConnection.Instance.SetGameSync(null);
        if (SmartFoxConnection.Instance.IsConnected == true)
        {
            Invoke("JoinToLobby", 0.25f);
        }
    }
    void JoinToLobby()
    {
        // Skips the request when the last joined room is already the lobby. Repeated calls from
        // Start and from the retry therefore don't rejoin it.
        if (SmartFoxConnection.Instance.GetLastJoinRoom() == null || SmartFoxConnection.Instance.GetLastJoinRoom().Name != "Lobby")
        {
            SendJoinRoom("Lobby", "LOBBY_ROOM_PASSWORD");
        }
    }
    public void OnSocietyButton()
    {
        string _SocietyName = SmartFoxConnection.Instance.SelfData.GetUtfString(ParamKey.USER_SOCIETY);
        // A guild name equal to this marker means the player has no guild, so the join box opens
        // instead of the guild box.
        if (_SocietyName == "无")
        {
            UIViewportManager.Instance.CreateChildViewport<SocietyJoinBox>(m_SocietyJoinBox);
        }
        else
        {
            UIViewportManager.Instance.CreateChildViewport<MainMenuSocietyBox>(m_SocietyBox);
        }
    }
    public void ToChildRoom(string _group, string _room)
    {
        // Stored before the request is sent, so it is already set when the join reply arrives.
        SelectRoomName = _room;
        ISFSObject _Params = new SFSObject();
        _Params.PutUtfString(ParamKey.GROUP_NAME, _group);
        _Params.PutUtfString(ParamKey.ROOM_NAME, _room);
        SendToRoom(RequestCode.USER_REQUEST_JOIN_ROOM, _Params);
    }
    void Update()
    {
        // Escape counts once per press, so holding it opens one box.
        if (Input.GetKeyUp(KeyCode.Home) || Input.GetKeyUp(KeyCode.Break) || Input.GetKeyDown(KeyCode.Escape))
        {
            UIViewportManager.Instance.MessageBox("您确定要退出游戏吗？", new EventDelegate(ExitGameYes), new EventDelegate(ExitGameNo));
        }
    }
    protected override void OnExtensionResponse(BaseEvent evt)
    {
        String cmd = (string)evt.Params[ParamKey.COMMAND];
        if (cmd == RequestCode.USER_REQUEST_JOIN_ROOM)
        {
            ISFSObject objOut = (ISFSObject)evt.Params[ParamKey.PARAMS];
            // On failure the server's message is shown. On success only the animal party group
            // loads a scene; other groups do nothing here.
            if (objOut.GetBool(ParamKey.SUCCESS) == true)
            {
                string gName = objOut.GetUtfString(ParamKey.GROUP_NAME);
                if (gName == AnimalPartyCode.GROUP_NAME)
                {
                    Application.LoadLevel("Animal Party Loading");
                }
            }
            else
            {
                UIViewportManager.Instance.MessageBox(objOut.GetUtfString(ParamKey.MESSAGE), null);
            }
        }
    }
    protected override void OnJoinRoom(BaseEvent evt)
    {
        Room room = evt.Params[ParamKey.ROOM_OBJ] as Room;
        // A lobby join with no user database id in SelfData means nobody is logged in, so the
        // login box opens.
        if (room.Name == "Lobby" && SmartFoxConnection.Instance.SelfData.ContainsKey(ParamKey.USER_DB_ID) == false)
        {
            UIViewportManager.Instance.CreateChildViewport<LoginBox>(m_LoginBox);
        }
    }
    void OnEnable()
    {
        // Paired with OnDisable, so this listener is registered only while the component is
        // enabled.
        SmartFoxConnection.AddEventListener(SFSEvent.ROOM_JOIN_ERROR, OnJoinRoomError);
    }
    void OnDisable()
    {
        SmartFoxConnection.RemoveEventListener(SFSEvent.ROOM_JOIN_ERROR, OnJoinRoomError);
    }
    void OnJoinRoomError(BaseEvent evt)
    {
        // Retries the lobby join after 5 s. JoinToLobby skips the join if the lobby is already
        // joined by then.
        Invoke("JoinToLobby", 5);
        Debug.Log("Room joining failed: " + (string)evt.Params["errorMessage"]);
    }
    void OnApplicationQuit()
    {
        // After a kick, the quit goes ahead without asking.
        if (SmartFoxConnection.IsKickState == true)
        {
            return;
        }
        // In the Windows editor a quit is never cancelled. Elsewhere the first quit is cancelled
        // and a confirmation box is shown. While t_create_exit_box stays set, further quits pass
        // through until ExitGameNo clears the flag.
        if (t_create_exit_box == false && Application.platform != RuntimePlatform.WindowsEditor) 
        {
            t_create_exit_box = true;
            Application.CancelQuit();
            UIViewportManager.Instance.MessageBox("您确定要退出游戏吗？", new EventDelegate(ExitGameYes), new EventDelegate(ExitGameNo));
        }
    }
    void ExitGameYes()
    {
        // Sets the flag before quitting so this quit is not cancelled again.
        t_create_exit_box = true;
        SmartFoxConnection.NotifExit();
        Application.Quit();
    }
    void ExitGameNo()
    {
        // Clearing the flag lets the next quit attempt be intercepted again.
        t_create_exit_box = false;
    }
}
