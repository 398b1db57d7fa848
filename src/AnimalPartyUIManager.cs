/*
 * Runs the game's HUD and session flow. On start it shows the room name, joins the selected room,
 * and registers a sync callback that polls the room once a second until the sync reply arrives.
 * Server replies then update the bet-limit text, the last-round win, and a running box created in
 * the bet state. A business info panel loops for the whole session, and back keys, the exit button
 * and application quit all lead to the same confirmation prompt.
 */
using Sfs2X.Core;
using Sfs2X.Entities.Data;
using Sfs2X.Entities.Variables;
using System;
using UnityEngine;

public class AnimalPartyUIManager : NetworkListener
{
    public UILabel m_LabelRoomName;
    public UIButton m_ButtonExit;
    public UILabel m_LabelBet;
    public UILabel m_LabelScore;
    public UILabel m_LabelAnimalPartyTrumpet;

    public GameObject m_BusinessInfo;

    public GameObject m_RunBox;
    public GameObject m_RunBoxRoot;

    private AnimalPartyRunningBox m_RunBoxInsatall;

    /// <summary>
    /// -1 means no running box value this round.
    /// </summary>
    private long m_RunGoldValue = -1;

    private long m_LastWinGold = 0;

    private bool isRealExit = false;

    void Start()
    {
        OnConnection(null);

        m_RunGoldValue = -1;
        this.m_ButtonExit.gameObject.SetActive(Application.isMobilePlatform);
        GameAudioManager.Instance.PlayerBackground(0, true);

        // Drops the group-name prefix and one separator character from the selected room name;
        // with a five-character prefix the label starts at the seventh character.
        m_LabelRoomName.text = MainMenuManager.SelectRoomName.Substring(AnimalPartyCode.GROUP_NAME.Length + 1, MainMenuManager.SelectRoomName.Length - (AnimalPartyCode.GROUP_NAME.Length + 1));
        m_LabelAnimalPartyTrumpet.text = SmartFoxConnection.Instance.SystemInfo.GetUtfString("AnimalPartyTrumpet");

        SmartFoxConnection.Instance.SetGameSync(new EventDelegate(RequestGameDataSync));
        SendJoinRoom(MainMenuManager.SelectRoomName, "8899775");

        // The panel first shows after 12.5 s, then stays visible for 6 s and hidden for 2 s in a
        // loop.
        this.Invoke("DisplayBusinessInfo", 12.5f);
    }

    private void RequestGameDataSync()
    {
        // Waits a random 0.1 to 0.9 s, then sends a request every second until the SYNC reply
        // cancels it.
        this.InvokeRepeating("RealDataSync", 0.1f * UnityEngine.Random.Range(1, 10), 1.0f);
    }

    private void RealDataSync()
    {
        Debug.Log(Time.time + ":开始同步3D动物游戏数据...");
        SendToRoom(RequestCode.ANIMAL_PARTY_SYNC, null);
    }

    void Update()
    {
        if (Input.GetKeyUp(KeyCode.Home)
            || Input.GetKeyUp(KeyCode.Menu)
            || Input.GetKeyDown(KeyCode.Escape))
        {
            UIViewportManager.Instance.MessageBox("您确定要返回游戏大厅吗？", new EventDelegate(ExitGameYes), new EventDelegate(ExitGameNo));
        }
    }

    public void OnButtonExit()
    {
        UIViewportManager.Instance.MessageBox("您确定要返回游戏大厅吗？", new EventDelegate(ExitGameYes), new EventDelegate(ExitGameNo));
    }

    protected override void OnConnection(BaseEvent evt)
    {
    }

    protected override void OnConnectionLost(BaseEvent evt)
    {
        m_RunGoldValue = -1;
        if (m_RunBoxInsatall != null)
        {
            MyHelpTools.ToDoDestroy(m_RunBoxInsatall.gameObject);
            m_RunBoxInsatall = null;
        }
    }

    protected override void OnExtensionResponse(BaseEvent evt)
    {
        string cmd = (string)evt.Params[ParamKey.COMMAND];
        ISFSObject param = (ISFSObject)evt.Params[ParamKey.PARAMS];
        if (cmd == RequestCode.ANIMAL_PARTY_SYNC)
        {
            CancelInvoke("RealDataSync");
            Debug.Log("游戏同步数据完成....");
            int _gold_game = SmartFoxConnection.Instance.GetLastJoinRoom().GetVariable(AnimalPartyCode.IS_USER_GOLD).GetIntValue();
            // An IS_USER_GOLD value of zero or less switches the currency word in the labels.
            string _gold_text = "金币";
            if (_gold_game <= 0)
            {
                _gold_text = "体验币";
            }

            int _room_bet = SmartFoxConnection.Instance.GetLastJoinRoom().GetVariable(AnimalPartyCode.ROOM_MAX_BET).GetIntValue();
            // The second limit shown is twice the room's max bet.
            m_LabelBet.text = string.Format("动物压注限额:{0}{2}\n庄和闲压注限额:{1}{2}", _room_bet, (_room_bet * 2), _gold_text);

            m_LastWinGold = 0;
            m_RunGoldValue = -1;
            ShowWinScore(m_LastWinGold);
        }

        if (cmd == RequestCode.ANIMAL_PARTY_BET)
        {
            if (param.ContainsKey(ParamKey.ANIMAL_PARTY_WIN))
            {
                // Kept until the next waiting state displays it; only a sync resets it to 0.
                m_LastWinGold = param.GetLong(ParamKey.ANIMAL_PARTY_WIN);
            }
        }

        if (cmd == RequestCode.GAME_STATE_CHANGE)
        {
            string _state = param.GetUtfString(ParamKey.GAME_STATE);

            Debug.Log("当前游戏状态:" + _state);

            if (_state == AnimalPartyCode.STATE_WAITING)
            {
                ShowWinScore(m_LastWinGold);
                m_RunGoldValue = -1;
                //background;
                GameAudioManager.Instance.PlayerBackground(6, true);

                int _gold_game = SmartFoxConnection.Instance.GetLastJoinRoom().GetVariable(AnimalPartyCode.IS_USER_GOLD).GetIntValue();
                if (_gold_game > 0)
                {
                }
            }

            if (_state == AnimalPartyCode.STATE_BET)
            {
                m_RunGoldValue = -1;
                if (param.ContainsKey(ParamKey.ANIMAL_PARTY_RUN_BOX))
                {
                    m_RunGoldValue = param.GetLong(ParamKey.ANIMAL_PARTY_RUN_BOX);

                    // The box is spawned at a tenth of full scale.
                    GameObject _child_add = MyHelpTools.AddChild(this.m_RunBoxRoot, m_RunBox);
                    m_RunBoxInsatall = _child_add.GetComponent<AnimalPartyRunningBox>();
                    m_RunBoxInsatall.transform.localScale = Vector3.one * 0.1f;
                    m_RunBoxInsatall.SetObjectValue(m_RunGoldValue);
                }
            }

            if (_state == AnimalPartyCode.STATE_RESULT)
            {
                // Drops the reference without destroying the box.
                m_RunBoxInsatall = null;
            }

            if (_state == AnimalPartyCode.STATE_CLEARING)
            {
            }
        }
    }

    private void ShowWinScore(long _score)
    {
        if (_score > 0)
        {
            int _gold_game = SmartFoxConnection.Instance.GetLastJoinRoom().GetVariable(AnimalPartyCode.IS_USER_GOLD).GetIntValue();
            string _gold_text = "金币";
            if (_gold_game <= 0)
            {
                _gold_text = "体验币";
            }
            m_LabelScore.text = string.Format("上局得分:{0}{1}", _score, _gold_text);            
        }
        else
        {
            m_LabelScore.text = string.Empty;
        }
    }

    private void DisplayBusinessInfo()
    {
        m_BusinessInfo.SetActive(true);
        Invoke("CloseBusinessInfo", 6.0f);
    }

    private void CloseBusinessInfo()
    {
        m_BusinessInfo.SetActive(false);
        Invoke("DisplayBusinessInfo", 2.0f);
    }

    private void ExitGameYes()
    {
        isRealExit = true;
        Application.LoadLevel("Main Menu");
    }

    private void ExitGameNo()
    {
    }

    private void OnApplicationQuit()
    {
        if (SmartFoxConnection.IsKickState)
        {
            return;
        }

        if (isRealExit)
        {
            return;
        }

        // Outside the Windows editor, an unconfirmed quit is cancelled and the prompt is shown;
        // kicked sessions and confirmed exits quit normally.
        if (Application.platform != RuntimePlatform.WindowsEditor)
        {
            Application.CancelQuit();

            UIViewportManager.Instance.MessageBox("您确定要返回游戏大厅吗？", new EventDelegate(ExitGameYes), new EventDelegate(ExitGameNo));
        }    
    }
}
