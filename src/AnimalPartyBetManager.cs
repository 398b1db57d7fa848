/*
 * Keeps the player's bets on 15 buttons in a local array that mirrors the server, and syncs them
 * through SmartFox extension messages. The array index is color*4+animal for the first 12 buttons
 * and 12+ZHX for the last 3, and result highlighting uses the same mapping. A local edit only
 * marks the array as changed. The array is sent when betting opens, on a countdown tick when it
 * has changed or differs from the last server echo, and once more when betting closes. The
 * previous round's bets are kept so they can be repeated, and an auto mode replays them for a set
 * number of rounds.
 */
using UnityEngine;
using System.Collections.Generic;

using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Entities.Variables;
using Sfs2X.Requests;
using Sfs2X.Core;
using Sfs2X.Util;

public class AnimalPartyBetManager : NetworkListener
{

    public AnimalPartyPlayerInfo m_PlayerInfo;
    public GameObject m_BetButtonRoot;
    public GameObject m_BetButtonPrefab;

    public UIButton m_ButtonBetOne;
    public UIButton m_ButtonAutoStart;
    public UIButton m_ButtonAutoEnded;

    /// <summary>
    /// Start fills this with 15 buttons whose list position equals their m_BetList index; indices
    /// 12 to 14 are the three side buttons.
    /// </summary>
    List<AnimalPartyBetButtonItem> m_BetButtonList = new List<AnimalPartyBetButtonItem>();

    private int m_CurrBetOne;

    // false = none add bet,true = can add bet,but not request. update currBet 
    public bool CanAddBet { get; private set; }
    /// <summary>
    /// Setting the value also switches all four sprite states of the chip button to the sprite
    /// named after it, so 200 shows the sprite whose name ends in -200.
    /// </summary>
    public int CurrBetOne
    {
        get { return m_CurrBetOne; }
        private set
        {
            m_CurrBetOne = value;
            m_ButtonBetOne.normalSprite = string.Format("筹码-{0}", m_CurrBetOne);
            m_ButtonBetOne.hoverSprite = string.Format("筹码-{0}", m_CurrBetOne);
            m_ButtonBetOne.pressedSprite = string.Format("筹码-{0}", m_CurrBetOne);
            m_ButtonBetOne.disabledSprite = string.Format("筹码-{0}", m_CurrBetOne);
        }
    }

    //step2: need to request server cancel bet
    private long[] m_BetList = new long[15];

    //step1: record former round bet and need to continue bet
    private long[] m_BetListLast = new long[15];

    /// <summary>
    /// One shortcut per button, in list order: the rows Q-R, A-F and Z-V map to the 12 grid
    /// buttons, and T, G, B map to the side buttons.
    /// </summary>
    private KeyCode[] BetKeys = new KeyCode[]
    {
        KeyCode.Q, KeyCode.W, KeyCode.E, KeyCode.R,
        KeyCode.A, KeyCode.S, KeyCode.D, KeyCode.F,
        KeyCode.Z, KeyCode.X, KeyCode.C, KeyCode.V,
        KeyCode.T, KeyCode.G, KeyCode.B,
    };

    /// <summary>
    /// UpdateCurrBets sets this on every local change and OnRequestBet clears it, so a countdown
    /// tick resends only when something changed after the last send.
    /// </summary>
    private bool m_HaveBetChange;
    /// <summary>
    /// True when the last successful BET reply echoed every entry of m_BetList exactly; false makes
    /// the next countdown tick resend.
    /// </summary>
    private bool m_EquallyServerBet;

    /// <summary>
    /// Auto repeat rounds left: -1 while auto mode is off, 30 or 30000 when it starts, and
    /// OnStartBet decrements it each time betting opens.
    /// </summary>
    private int m_CurrAutoBetLine = -1;

    public long StartGold
    {
        // A room variable of 0 selects the test-gold balance and any other value selects the real
        // balance; the double is truncated to long.
        get
        {
            int isUseGold = SmartFoxConnection.Instance.GetLastJoinRoom().GetVariable(AnimalPartyCode.IS_USER_GOLD).GetIntValue();
            if (isUseGold == 0)
            {
                return (long)SmartFoxConnection.Instance.SelfData.GetDouble(ParamKey.USER_GOLD_TEST);
            }
            return (long)SmartFoxConnection.Instance.SelfData.GetDouble(ParamKey.USER_GOLD);
        }
    }

    void Start()
    {
        GameObject go = null;
        // Grid of 3 rows by 4 columns, 173.5 apart across and 56 down: i = 5 goes to (173.5, -56),
        // with row 1, column 1 and list index 5.
        for (int i = 0; i < 12; ++i)
        {
            float x = (i % 4) * 173.5f;
            float y = (i / 4) * -56;
            go = MyHelpTools.AddChild(m_BetButtonRoot, m_BetButtonPrefab);
            go.transform.localPosition = new Vector3(x, y, 0);

            AnimalPartyBetButtonItem item = go.GetComponent<AnimalPartyBetButtonItem>();
            item.SetButtonInfo(this, i / 4, i % 4, BetKeys[i]);
            m_BetButtonList.Add(item);
        }

        // Side column of three at x = 696, 48 apart from 17 below the grid top: y is -17, -65 and
        // -113, at list indices 12 to 14.
        for (int i = 0; i < 3; ++i)
        {
            float x = 696f;
            float y = i * -48 - (1 + 8 + 8);
            go = MyHelpTools.AddChild(m_BetButtonRoot, m_BetButtonPrefab);
            go.transform.localPosition = new Vector3(x, y, 0);

            AnimalPartyBetButtonItem item = go.GetComponent<AnimalPartyBetButtonItem>();
            item.SetButtonInfo(this, 0 + i, BetKeys[12 + i]);
            m_BetButtonList.Add(item);
        }

        // Clears both the current bets and the previous-round bets before the first round.
        for (int i = 0; i < m_BetList.Length; ++i)
        {
            m_BetList[i] = 0;
            m_BetListLast[i] = 0;
        }

        // Leaves auto mode off and sets the auto start button's enabled state from the current bet
        // total.
        OnBetContinueAutoEnded();
    }

    /// <summary>
    /// Cycles the chip value through a set chosen by which marker the room name contains, tested in
    /// order. In the first room type 10 goes to 50, 50 goes to 100, and any other value, including
    /// the initial 0, goes to 10. The other types toggle between two values and fall back to the
    /// lower one, so a value carried over from another room resets to that room's lower chip.
    /// </summary>
    public void OnBetOneChange()
    {
        string s = SmartFoxConnection.Instance.GetLastJoinRoom().Name;
        if (s.Contains("新手房"))
        {
            if (CurrBetOne == 10)
            {
                CurrBetOne = 50;
            }
            else if (CurrBetOne == 50)
            {
                CurrBetOne = 100;
            }
            else
            {
                CurrBetOne = 10;
            }
        }
        else if (s.Contains("初级房"))
        {
            if (CurrBetOne == 50)
            {
                CurrBetOne = 200;
            }
            else
            {
                CurrBetOne = 50;
            }

        }
        else if (s.Contains("中级房"))
        {
            if (CurrBetOne == 200)
            {
                CurrBetOne = 800;
            }
            else
            {
                CurrBetOne = 200;
            }
        }
        else
        {
            if (CurrBetOne == 1000)
            {
                CurrBetOne = 5000;
            }
            else
            {
                CurrBetOne = 1000;
            }
        }
    }

    //step2,
    public void OnBetContinue()
    {
        // Repeating is allowed only while betting is open.
        if (CanAddBet == false) return;

        long countBet = 0;
        foreach (long i in m_BetListLast)
        {
            countBet += i;
        }

        // The last round is replayed only when it had bets and its whole total fits the start
        // gold: last bets of 100 and 50 against 120 gold do nothing. The copy replaces the current
        // bets rather than adding to them.
        if (countBet > 0 && StartGold >= countBet)
        {
            for (int i = 0; i < m_BetListLast.Length; ++i)
            {
                m_BetList[i] = m_BetListLast[i];
                m_BetButtonList[i].BetCount = m_BetListLast[i];
            }

            // Marks the bets as changed so the next countdown tick sends them.
            UpdateCurrBets();
        }
    }

    //step1,record and clear
    public void OnBetCancel()
    {
        if (CanAddBet == false) return;

        // Clears every current bet and its button, then marks the change so the empty array goes
        // out on the next countdown tick.
        for (int i = 0; i < m_BetList.Length; ++i)
        {
            m_BetList[i] = 0;
        }

        foreach (AnimalPartyBetButtonItem item in m_BetButtonList)
        {
            item.BetCount = 0;
        }

        UpdateCurrBets();
    }

    public void OnBetContinueCancel()
    {
        // Runs when betting opens with no auto rounds left; OnBetContinueAutoEnded then replaces
        // this 0 with -1 and shows the start button again.
        m_CurrAutoBetLine = 0;
        CheckAutoBetButton();

        OnBetContinueAutoEnded();
    }

    public void OnBetContinueAutoStat()
    {
        int isUseGold = SmartFoxConnection.Instance.GetLastJoinRoom().GetVariable(AnimalPartyCode.IS_USER_GOLD).GetIntValue();
        // Test-gold rooms get 30 auto rounds and real-gold rooms get 30000.
        if (isUseGold == 0)
        {
            m_CurrAutoBetLine = 30;
        }
        else
        {
            m_CurrAutoBetLine = 30000;
        }

        // Swaps the start button for the end button; the start button stays disabled until
        // OnBetContinueAutoEnded checks it again.
        m_ButtonAutoStart.isEnabled = false;
        m_ButtonAutoStart.gameObject.SetActive(false);
        m_ButtonAutoEnded.gameObject.SetActive(true);
    }

    public void OnBetContinueAutoEnded()
    {
        m_CurrAutoBetLine = -1;
        m_ButtonAutoStart.gameObject.SetActive(true);
        m_ButtonAutoEnded.gameObject.SetActive(false);
        // The CheckAutoBetButton call that follows overrides this with the bet-total threshold.
        m_ButtonAutoStart.isEnabled = false;
        CheckAutoBetButton();
    }

    protected override void OnExtensionResponse(BaseEvent evt)
    {
        string cmd = (string)evt.Params[ParamKey.COMMAND];
        ISFSObject resObj = (ISFSObject)evt.Params[ParamKey.PARAMS];

        // Full sync: clears local bets and effects, applies the odds, refreshes the gold display
        // half a second later and steps the chip value once.
        if (cmd == RequestCode.ANIMAL_PARTY_SYNC)
        {
            for (int i = 0; i < m_BetList.Length; ++i)
            {
                m_BetList[i] = 0;
            }

            for (int i = 0; i < m_BetButtonList.Count; ++i)
            {
                m_BetButtonList[i].ResetEffect();
            }

            int[] oddArray = resObj.GetIntArray(ParamKey.ANIMAL_PARTY_ODDS);
            // Stops at the shorter of the odds array and the button list, so a short odds array
            // leaves the remaining buttons unchanged.
            for (int i = 0; i < oddArray.Length && i < m_BetButtonList.Count; ++i)
            {
                m_BetButtonList[i].SetOddAndResetBet(oddArray[i]);
            }

            Invoke("UpdateCurrBets", 0.5f);
            OnBetOneChange();
        }

        if (cmd == RequestCode.ANIMAL_PARTY_BET)
        {
            // A successful reply echoes the server's bet array. Comparing every entry with
            // m_BetList sets m_EquallyServerBet, which decides whether the next countdown tick
            // resends.
            if (resObj.GetBool(ParamKey.SUCCESS)
                && resObj.ContainsKey(ParamKey.GAME_BET_ARRAY))
            {
                long[] resBet = resObj.GetLongArray(ParamKey.GAME_BET_ARRAY);
                long sumBet = 0;
                m_EquallyServerBet = true;
                for (int i = 0; i < resBet.Length; ++i)
                {
                    long v = resBet[i];
                    sumBet += v;
                    if (m_BetList[i] != v)
                    {
                        m_EquallyServerBet = false;
                    }
                }

                // Buttons take the server values only when those match the local bets or the reply
                // carries a win result, so an older echo cannot overwrite bets the player has just
                // changed.
                if (m_EquallyServerBet || resObj.ContainsKey(ParamKey.ANIMAL_PARTY_WIN))
                {
                    for (int i = 0; i < resBet.Length; ++i)
                    {
                        long v = resBet[i];
                        m_BetButtonList[i].BetCount = v;
                    }

                    Debug.Log(Time.time.ToString() + "-收到押注返回,并设置当前押注值...");
                }

                // A reply with a win result and a non-zero total stores the current local bets as
                // the round to repeat; a round with no bets keeps the older record.
                if (resObj.ContainsKey(ParamKey.ANIMAL_PARTY_WIN) && sumBet > 0)
                {
                    for (int i = 0; i < m_BetList.Length; ++i)
                    {
                        m_BetListLast[i] = m_BetList[i];
                    }
                }
            }
        }

        if (cmd == RequestCode.GAME_COUNTDOWN)
        {
            // The first countdown tick after betting closed opens a new round.
            if (CanAddBet == false)
            {
                OnStartBet();
            }

            // Resends when the last echo differed or a local change came after the last send.
            if (!m_EquallyServerBet || m_HaveBetChange)
            {
                OnRequestBet(m_BetList);
            }

            // The reply's bet array fills AllBetCount on each button, bounded by both lengths.
            long[] resBet = resObj.GetLongArray(ParamKey.GAME_BET_ARRAY);
            for (int i = 0; i < m_BetButtonList.Count && i < resBet.Length; ++i)
            {
                m_BetButtonList[i].AllBetCount = resBet[i];
            }
        }

        if (cmd == RequestCode.GAME_STATE_CHANGE)
        {
            string state = resObj.GetUtfString(ParamKey.GAME_STATE);
            // Waiting clears the local bets and effects but keeps the repeat record.
            if (state == AnimalPartyCode.STATE_WAITING)
            {
                for (int i = 0; i < m_BetList.Length; ++i)
                {
                    m_BetList[i] = 0;
                }

                for (int i = 0; i < m_BetButtonList.Count; ++i)
                {
                    m_BetButtonList[i].ResetEffect();
                }
            }

            if (state == AnimalPartyCode.STATE_ODD)
            {
                int[] oddArray = resObj.GetIntArray(ParamKey.ANIMAL_PARTY_ODDS);
                for (int i = 0; i < oddArray.Length && i < m_BetButtonList.Count; ++i)
                {
                    m_BetButtonList[i].SetOddAndResetBet(oddArray[i]);
                }
            }

            if (state == AnimalPartyCode.STATE_BET)
            {
                Invoke("UpdateCurrBets", 0.1f);
            }

            if (state == AnimalPartyCode.STATE_BET_WAITING)
            {
                // Betting closes here: local changes are refused, every button is ended and the
                // final bets are sent once.
                CanAddBet = false;

                
                for (int i = 0; i < m_BetButtonList.Count; ++i)
                {
                    m_BetButtonList[i].EndedBet();
                }
                OnRequestBet(m_BetList);
                Debug.Log(Time.time.ToString() + "-STATE_BET_WAITING-请求押注...");
            }

            if (state == AnimalPartyCode.STATE_RESULT)
            {
                CanAddBet = false;
                
            }

            if (state == AnimalPartyCode.STATE_CLEARING)
            {
                
            }
        }

        
    }

    protected override void OnConnectionLost(BaseEvent evt)
    {
        // Drops both the current and the repeat bets and resets all 15 buttons. The loop indexes
        // the button list by the bet array length, so both must stay at 15.
        for (int i = 0; i < m_BetList.Length; ++i)
        {
            m_BetList[i] = 0;
            m_BetListLast[i] = 0;

            m_BetButtonList[i].BetCount = 0;
            m_BetButtonList[i].ResetEffect();
        }
    }

    // step3
    void OnRequestBet(long[] _bet_array)
    {
        Debug.Log(Time.time.ToString() + "-请求押注...");

        // Cleared before sending, so only changes made after this send make the next countdown
        // tick resend.
        m_HaveBetChange = false;

        ISFSObject obj = SFSObject.NewInstance();
        // Each send carries the whole 15-entry array, not just the difference.
        obj.PutLongArray(ParamKey.GAME_BET_ARRAY, _bet_array);
        this.SendToRoom(RequestCode.ANIMAL_PARTY_BET, obj);
    }

    void OnStartBet()
    {
        CanAddBet = true;

        // With auto rounds left, one round is used and last round's bets are replayed; at 0 or -1
        // auto mode is ended. For example, from 30 the thirtieth replay leaves 0, and the next
        // opening ends auto mode.
        if (m_CurrAutoBetLine > 0)
        {
            --m_CurrAutoBetLine;
            OnBetContinue();
        }
        else
        {
            OnBetContinueCancel();
        }

        // Sends the current array at once, whether it was replayed or not.
        OnRequestBet(m_BetList);
    }

    void Update()
    {
        if (Input.GetKeyUp(KeyCode.LeftArrow))
        {
            OnBetContinue();
        }

        if (Input.GetKeyUp(KeyCode.DownArrow))
        {
            OnBetCancel();
        }

        if (Input.GetKeyUp(KeyCode.RightArrow))
        {
            // The right arrow toggles auto mode according to which auto button is showing.
            if (m_ButtonAutoStart.gameObject.activeSelf)
            {
                OnBetContinueAutoStat();
            }
            else
            {
                OnBetContinueAutoEnded();
            }
        }
    }

    public void OnZXHRunningFinihsed(AnimalPartyCode.ZHX _zxh)
    {
        // Side buttons start at list index 12, so ZHX value 1 lights index 13.
        int index = 12 + (int)_zxh;

        m_BetButtonList[index].SetResultEffect();

        // The win effect is added only where the player has a local bet.
        if (m_BetList[index] > 0)
        {
            m_BetButtonList[index].SetWinEffect();
        }
    }

    public void OnRunningFinihsed(ISFSObject _result)
    {
        // The keys Rel, Col and Ani hold the result kind, color and animal as integers cast to the
        // enums.
        AnimalPartyCode.Result result = (AnimalPartyCode.Result)_result.GetInt("Rel");
        AnimalPartyCode.Color color = (AnimalPartyCode.Color)_result.GetInt("Col");
        AnimalPartyCode.Animal animal = (AnimalPartyCode.Animal)_result.GetInt("Ani");

        switch (result)
        {
            case AnimalPartyCode.Result.BigThree:
            case AnimalPartyCode.Result.BigSix:
                {
                    // These results light one animal across all three color rows: animal 2 lights
                    // indices 2, 6 and 10.
                    int index = 0 + (int)animal;
                    m_BetButtonList[index].SetResultEffect();
                    if (m_BetList[index] > 0)
                    {
                        m_BetButtonList[index].SetWinEffect();
                    }

                    index = 4 + (int)animal;
                    m_BetButtonList[index].SetResultEffect();
                    if (m_BetList[index] > 0)
                    {
                        m_BetButtonList[index].SetWinEffect();
                    }
                    index = 8 + (int)animal;
                    m_BetButtonList[index].SetResultEffect();
                    if (m_BetList[index] > 0)
                    {
                        m_BetButtonList[index].SetWinEffect();
                    }
                }
                break;
            case AnimalPartyCode.Result.BigFour:
            case AnimalPartyCode.Result.BigEight:
                {
                    // These results light the four animals of one color row: color 1 lights
                    // indices 4 to 7.
                    int index = (int)color * 4;
                    m_BetButtonList[index].SetResultEffect();
                    if (m_BetList[index] > 0)
                    {
                        m_BetButtonList[index].SetWinEffect();
                    }

                    index = (int)color * 4 + 1;
                    m_BetButtonList[index].SetResultEffect();
                    if (m_BetList[index] > 0)
                    {
                        m_BetButtonList[index].SetWinEffect();
                    }

                    index = (int)color * 4 + 2;
                    m_BetButtonList[index].SetResultEffect();
                    if (m_BetList[index] > 0)
                    {
                        m_BetButtonList[index].SetWinEffect();
                    }

                    index = (int)color * 4 + 3;
                    m_BetButtonList[index].SetResultEffect();
                    if (m_BetList[index] > 0)
                    {
                        m_BetButtonList[index].SetWinEffect();
                    }
                }

                break;
            default:
                // Any other result lights the single button at color*4+animal: color 2 with animal
                // 1 is index 9.
                int i = (int)color * 4 + (int)animal;

                m_BetButtonList[i].SetResultEffect();

                if (m_BetList[i] > 0)
                {
                    m_BetButtonList[i].SetWinEffect();
                }
                break;
        }
    }

    // step 1
    public void OnBetChange(AnimalPartyCode.Animal _animal, AnimalPartyCode.Color _color, long _count)
    {
        int index = (int)_color * 4 + (int)_animal;

        // Replaces the slot's value with the button's count instead of adding to it, then marks
        // the bets as changed.
        m_BetList[index] = _count;

        UpdateCurrBets();
    }

    public void OnBetChange(AnimalPartyCode.ZHX _zhx, long _count)
    {
        int index = 12 + (int)_zhx;

        m_BetList[index] = _count;

        UpdateCurrBets();
    }


    void UpdateCurrBets()
    {
        // Marks a local change, so the next countdown tick sends the bets even if the last server
        // echo matched.
        m_HaveBetChange = true;

        long betCount = CountAllBets();

        // The displayed gold is the start gold minus all current bets, and 0 when the bets are more
        // than the gold.
        m_PlayerInfo.GoldCount = StartGold - betCount;

        // The auto start threshold uses the bet total, not the gold left.
        CheckAutoBetButton();

        if (m_PlayerInfo.GoldCount < 0)
        {
            m_PlayerInfo.GoldCount = 0;
        }

        Debug.Log(Time.time.ToString() + "-当前押注状态:" + CanAddBet);
    }

    long CountAllBets()
    {
        long ret = 0;

        foreach (long i in m_BetList)
        {
            ret += i;
        }

        return ret;
    }

    void CheckAutoBetButton()
    {
        // Auto start is enabled only when the current bets reach the room's minimum, chosen by
        // room name in the same order as OnBetOneChange: 400, 600, 2400, or else 5000. Bets of 300
        // in the first room type leave it disabled, even while the button is hidden.
        int minGold = 0;
        string s = SmartFoxConnection.Instance.GetLastJoinRoom().Name;
        if (s.Contains("新手房"))
        {
            minGold = 400;
        }
        else if (s.Contains("初级房"))
        {
            minGold = 600;
        }
        else if (s.Contains("中级房"))
        {
            minGold = 2400;
        }
        else
        {
            minGold = 5000;
        }

        bool result = CountAllBets() >= minGold;
        m_ButtonAutoStart.isEnabled = result;
    }
}
