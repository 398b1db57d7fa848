/*
 * Drives the round's result panel from server extension responses. It keeps the odds and this
 * player's bets per slot, builds one result entry per winning slot when the result state arrives,
 * and in the clearing state slides the panel in, plays the entries' effects and counts the
 * winnings into the player's gold. The bet and odds arrays share one layout: slots 0 to 11 are
 * colour times four plus animal, and slots from 12 up are the ZHX slots. The sequence runs by
 * method name: a tween finish calls ResultPlaneOpenFinished, which schedules StartRunningScore,
 * which repeats RunningScore ten times. Sync, countdown, waiting and result messages all call
 * StartCloseResultPlane, which slides the panel back only if it is open.
 */
using UnityEngine;
using System.Collections.Generic;
using Sfs2X.Entities.Data;

public class AnimalPartyClearingManager : NetworkListener
{
    public AnimalPartyPlayerInfo m_PlayerInfo;
    public GameObject m_ItemRoot;
    public GameObject m_ItemPrefab;
    public GameObject m_PlaneRoot;
    public UIScoreObject m_ScoreNumber;

    public GameObject m_ZxHRoot;

    /// <summary>
    /// The step taken off on each tick while the payout is counted, a tenth of the win.
    /// </summary>
    private long m_RunningScoreValue = 0;

    /// <summary>
    /// The number of ticks RunningScore has done; counting stops at ten.
    /// </summary>
    private long m_RunningScoreCount = 0;

    /// <summary>
    /// This player's win for the round, taken from bet responses that carry the win key; other
    /// responses leave it unchanged.
    /// </summary>
    private long m_UserWinValue = 0;

    List<AnimalPartyClearingItem> m_ItemList = new List<AnimalPartyClearingItem>();

    /// <summary>
    /// Fifteen slots each; a result entry counts as won when its bet slot is above zero.
    /// </summary>
    private long[] m_BetArray = new long[15];
    private int[] m_OddsArray = new int[15];

    /// <summary>
    /// -1 means the round has no coin amount; it is set only in the bet state and is cleared on
    /// sync and waiting.
    /// </summary>
    private long m_RunGoldValue = -1;

    /// <summary>
    /// Starts true so the first close request slides the panel back even before any clearing has
    /// been shown.
    /// </summary>
    private bool m_IsOpen = true;

    void Start()
    {
        m_IsOpen = true;
        
    }

    /// <summary>
    /// Holds the results of the latest result state, so the clearing state can tell whether any
    /// arrived; it is cleared only when a new result comes.
    /// </summary>
    List<ISFSObject> m_ShowResultList = new List<ISFSObject>();
    protected override void OnExtensionResponse(Sfs2X.Core.BaseEvent evt)
    {
        string cmd = (string)evt.Params[ParamKey.COMMAND];
        ISFSObject param = (ISFSObject)evt.Params[ParamKey.PARAMS];

        if (cmd == RequestCode.ANIMAL_PARTY_SYNC)
        {
            // Sync clears the coin amount, closes the panel and reloads the odds.
            m_RunGoldValue = -1;
            StartCloseResultPlane();

            int[] odds_list = param.GetIntArray(ParamKey.ANIMAL_PARTY_ODDS);
            // Copies only as many entries as both arrays hold: a shorter list leaves the later
            // odds from before, and a longer one is cut at fifteen.
            for (int i = 0; i < odds_list.Length && i < m_OddsArray.Length; i++)
            {
                m_OddsArray[i] = odds_list[i];
            }
        }


        if (cmd == RequestCode.ANIMAL_PARTY_BET)
        {
            // A missing key leaves the stored win or bets unchanged.
            if (param.ContainsKey(ParamKey.ANIMAL_PARTY_WIN))
            {
                m_UserWinValue = param.GetLong(ParamKey.ANIMAL_PARTY_WIN);
            }

            if (param.ContainsKey(ParamKey.GAME_BET_ARRAY))
            {
                long[] array = param.GetLongArray(ParamKey.GAME_BET_ARRAY);
                for (int i = 0; i < array.Length && i < m_BetArray.Length; i++)
                {
                    m_BetArray[i] = array[i];
                }
            }
        }


        if (cmd == RequestCode.GAME_COUNTDOWN)
        {
            StartCloseResultPlane();
        }

        if (cmd == RequestCode.GAME_STATE_CHANGE)
        {
            string state = param.GetUtfString(ParamKey.GAME_STATE);

            // Waiting clears the coin amount and closes the panel like sync does, but leaves the
            // odds alone.
            if (state == AnimalPartyCode.STATE_WAITING)
            {
                m_RunGoldValue = -1;
                StartCloseResultPlane();
            }
 
            if (state == AnimalPartyCode.STATE_ODD)
            {
                int[] odds_list = param.GetIntArray(ParamKey.ANIMAL_PARTY_ODDS);
                for (int i = 0; i < odds_list.Length && i < m_OddsArray.Length; i++)
                {
                    m_OddsArray[i] = odds_list[i];
                }
            }

            if (state == AnimalPartyCode.STATE_BET)
            {
                m_RunGoldValue = -1;
                // The coin amount is reset first, so a bet state without the key leaves none.
                if (param.ContainsKey(ParamKey.ANIMAL_PARTY_RUN_BOX))
                {
                    m_RunGoldValue = param.GetLong(ParamKey.ANIMAL_PARTY_RUN_BOX);
                }
            }

            if (state == AnimalPartyCode.STATE_RESULT)
            {
                // The close tween starts in case the previous panel is still open, and ShowResult
                // destroys the old entries and builds new ones.
                StartCloseResultPlane();
                m_ShowResultList.Clear();
                ISFSObject winfo = param.GetSFSObject(ParamKey.ANIMAL_PARTY_RESULT);
                ISFSArray result_array = winfo.GetSFSArray(AnimalPartyCode.RESULT_DATA);
                for (int i = 0; i < result_array.Size(); i++)
                {
                    m_ShowResultList.Add(result_array.GetSFSObject(i));
                }
                ShowResult(m_ShowResultList);
            }

            // A clearing state that follows no received result shows nothing.
            if (state == AnimalPartyCode.STATE_CLEARING && m_ShowResultList.Count > 0)
            {
                StartShowClearing();
            }
        }
    }

    private void StartShowClearing()
    {
        // Marks the panel open so the next close request slides it back.
        m_IsOpen = true;
        GameAudioManager.Instance.PlayerBackground(2, false);
        // The score label holds the amount still waiting to move into the player's gold.
        m_ScoreNumber.Score = m_UserWinValue;
        // The payout is moved over in ten equal steps, and the last tick moves the rest. For
        // example, a win of 1005 gives steps of 100 and a last tick of 105.
        m_RunningScoreValue = m_ScoreNumber.Score / 10;
        // Slides the panel 496 units down over 1.5 s; at the end, ResultPlaneOpenFinished starts
        // the entry effects. The ZHX root is hidden 1.15 s into the slide.
        TweenPosition tp = TweenPosition.Begin(m_PlaneRoot, 1.5f, Vector3.down * 496f);
        tp.method = UITweener.Method.EaseInOut;
        tp.eventReceiver = gameObject;
        tp.callWhenFinished = "ResultPlaneOpenFinished";
        

        Invoke("CloseZXH", 1.15f);

        Debug.Log("显示彩轮结果:" + m_RunGoldValue);
        // The coin entry is added after ShowResult has placed the others, so the layout runs again
        // for the new count; five result entries plus the coin give six entries in the grid.
        if (m_RunGoldValue > 0)
        {
            AddClearingResult(m_RunGoldValue);
            ResetClearingResultPosition();
        }
    }

    void CloseZXH()
    {
        m_ZxHRoot.SetActive(false);
    }

    void OpenZXH()
    {
        m_ZxHRoot.SetActive(true);
    }


    void ResultPlaneOpenFinished()
    {
        for (int i = 0; i < m_ItemList.Count; i++)
        {
            // Staggers the effects 0.15 s apart, each lasting 0.75 s; the fifth entry starts at
            // 0.6 s.
            m_ItemList[i].ShowEffect(i * 0.15f, 0.75f);
        }

        // Counting starts 4 s after the panel settles, once the effects have played.
        Invoke("StartRunningScore", 4f);
    }

    void StartRunningScore()
    {
        m_RunningScoreCount = 0;
        // The first tick comes after 0.1 s and the next ones every 0.15 s, so ten ticks take about
        // 1.45 s.
        InvokeRepeating("RunningScore", 0.1f, 0.15f);
    }

    void RunningScore()
    {
        m_RunningScoreCount++;
        // A zero win gives a step of zero: the check passes on each tick, but no sound plays and
        // nothing moves.
        if (m_ScoreNumber.Score >= m_RunningScoreValue)
        {
            if (m_ScoreNumber.Score > 0)
            {
                GameAudioManager.Instance.PlaySpecial(0);
            }
            m_ScoreNumber.Score -= m_RunningScoreValue;
            m_PlayerInfo.GoldCount += m_RunningScoreValue;
        }
        // The count stops after ten ticks whether or not steps were taken, which matches the ten
        // steps set in StartShowClearing; what the steps left over goes in at the last one.
        if (m_RunningScoreCount >= 10)
        {
            m_PlayerInfo.GoldCount += m_ScoreNumber.Score;
            m_ScoreNumber.Score = 0;
            CancelInvoke("RunningScore");
        }
    }


    void StartCloseResultPlane()
    {
        if (m_IsOpen)
        {
            // Cleared before the tween starts, so repeated close requests in one round start only
            // one tween.
            m_IsOpen = false;
            // Slides the panel back to its rest position, and the ZHX root shows again 0.35 s into
            // the slide.
            TweenPosition tp = TweenPosition.Begin(m_PlaneRoot, 1.5f, Vector3.zero);
            tp.method = UITweener.Method.EaseInOut;
            tp.eventReceiver = gameObject;
            tp.callWhenFinished = "ResultPlaneCloseFinished";

            Invoke("OpenZXH", 0.35f);
        }
    }

    void ResultPlaneCloseFinished()
    {
    }


    void ShowResult(List<ISFSObject> _result)
    {

        // Entries from the previous round are destroyed first, so the list holds only the current
        // round.
        foreach (AnimalPartyClearingItem _item in m_ItemList)
        {
            MyHelpTools.ToDoDestroy(_item.gameObject);
        }
        m_ItemList.Clear();

        foreach (ISFSObject one_result in _result)
        {
            // Each result carries its type, colour and animal as integers that are cast straight
            // to the enums.
            AnimalPartyCode.Result result_type = (AnimalPartyCode.Result)one_result.GetInt("Rel");
            AnimalPartyCode.Color result_color = (AnimalPartyCode.Color)one_result.GetInt("Col");
            AnimalPartyCode.Animal result_animal = (AnimalPartyCode.Animal)one_result.GetInt("Ani");

            switch (result_type)
            {
                // These types give the same animal in all three colours, and each entry looks up
                // its own odds slot.
                case AnimalPartyCode.Result.BigThree:
                case AnimalPartyCode.Result.BigSix:
                    AddClearingResult(result_animal, AnimalPartyCode.Color.Red,1);
                    AddClearingResult(result_animal, AnimalPartyCode.Color.Green, 1);
                    AddClearingResult(result_animal, AnimalPartyCode.Color.Yellow, 1);
                    break;
                // These types give all four animals in the result's colour; a single such result
                // yields four entries plus the ZHX entry, five in all.
                case AnimalPartyCode.Result.BigFour:
                case AnimalPartyCode.Result.BigEight:
                    AddClearingResult(AnimalPartyCode.Animal.Lion, result_color,1);
                    AddClearingResult(AnimalPartyCode.Animal.Panda, result_color,1);
                    AddClearingResult(AnimalPartyCode.Animal.Monkey, result_color,1);
                    AddClearingResult(AnimalPartyCode.Animal.Rabbit, result_color,1);
                    break;
                default:
                    AddClearingResult(result_animal, result_color, 1);
                    break;
            }

        }

        // The ZHX entry comes from the first result only, and exactly one is added; an empty list
        // throws here.
        AnimalPartyCode.ZHX zhx_value = (AnimalPartyCode.ZHX)_result[0].GetInt("ZHX");
        AddClearingResult(zhx_value, 1);

        ResetClearingResultPosition();
    }

    void ResetClearingResultPosition()
    {
        // Counts of one to four get fixed positions and shrinking scales, and larger counts go
        // into a grid.
        switch (m_ItemList.Count)
        {
            case 1:
                m_ItemList[0].transform.localPosition = Vector3.zero;
                break;
            case 2:
                m_ItemList[0].transform.localPosition = Vector3.left * 150;
                m_ItemList[1].transform.localPosition = Vector3.right * 150;

                for (int i = 0; i < m_ItemList.Count; i++)
                {
                    TweenScale.Begin(m_ItemList[i].gameObject, 0.25f, Vector3.one * 0.95f);
                }
                break;
            case 3:
                m_ItemList[0].transform.localPosition = Vector3.left * 230;
                m_ItemList[1].transform.localPosition = Vector3.zero;
                m_ItemList[2].transform.localPosition = Vector3.right * 230;

                for (int i = 0; i < m_ItemList.Count; i++)
                {
                    TweenScale.Begin(m_ItemList[i].gameObject, 0.25f, Vector3.one * 0.9f);
                }
                break;
            case 4:
                m_ItemList[0].transform.localPosition = Vector3.left * 270;
                m_ItemList[1].transform.localPosition = Vector3.left * 90;
                m_ItemList[2].transform.localPosition = Vector3.right * 90;
                m_ItemList[3].transform.localPosition = Vector3.right * 270;

                for (int i = 0; i < m_ItemList.Count; i++)
                {
                    TweenScale.Begin(m_ItemList[i].gameObject, 0.25f, Vector3.one * 0.8f);
                }
                break;
            // With zero entries this branch runs an empty loop and changes nothing.
            default:
                // Up to ten entries are laid out five per row, 150 apart, starting at x -300 and y
                // 60. Index 6 is column 1, row 1, so it sits at x -150, y -90.
                if (m_ItemList.Count <= 10)
                {
                    Vector3 offset = Vector3.left * 300f + Vector3.up * 60f;

                    for (int i = 0; i < m_ItemList.Count; i++)
                    {
                        float pos_x = (i % 5) * 150f;
                        float pos_y = (i / 5) * -150f;
                        m_ItemList[i].transform.localPosition = offset + new Vector3(pos_x, pos_y, 0);
                        TweenScale.Begin(m_ItemList[i].gameObject, 0.25f, Vector3.one * 0.7f);
                    }
                }
                else
                {
                    // More than ten entries are laid out six per row, 120 apart, starting at x
                    // -300 and y 90, at scale 0.6.
                    Vector3 offset = Vector3.left * 300f + Vector3.up * 90f;

                    for (int i = 0; i < m_ItemList.Count; i++)
                    {
                        float pos_x = (i % 6) * 120f;
                        float pos_y = (i / 6) * -120f;
                        m_ItemList[i].transform.localPosition = offset + new Vector3(pos_x, pos_y, 0);
                        TweenScale.Begin(m_ItemList[i].gameObject, 0.25f, Vector3.one * 0.6f);
                    }
                }
                break;
        }
    }

    void AddClearingResult(AnimalPartyCode.Animal _ani, AnimalPartyCode.Color _col, int _odds)
    {
        // index = colour * 4 + animal, for example colour 2 with animal 3 gives index 11. An
        // out-of-range value throws on the arrays.
        int index = (int)_col * 4 + (int)_ani;
        // Each entry is a new child of the item root, reset to unit scale, no rotation and the
        // origin so that ResetClearingResultPosition can place it.
        GameObject animal_item = MyHelpTools.AddChild(m_ItemRoot, m_ItemPrefab);
        AnimalPartyClearingItem item_controller = animal_item.GetComponent<AnimalPartyClearingItem>();
        // Both the odds shown and the win flag are read from the slot at index.
        item_controller.SetInfo(_ani, _col, m_OddsArray[index], m_BetArray[index] > 0);
        item_controller.transform.localScale = Vector3.one;
        item_controller.transform.localRotation = Quaternion.identity;
        item_controller.transform.localPosition = Vector3.zero;
        m_ItemList.Add(item_controller);
    }

    void AddClearingResult(AnimalPartyCode.ZHX _zhx, int _odds)
    {
        // The ZHX slots follow the twelve animal slots, so a ZHX value of 1 uses slot 13; values
        // above 2 fall outside the arrays and throw.
        int index = 12 + (int)_zhx;
        GameObject animal_item = MyHelpTools.AddChild(m_ItemRoot, m_ItemPrefab);
        AnimalPartyClearingItem item_controller = animal_item.GetComponent<AnimalPartyClearingItem>();
        item_controller.SetInfo(_zhx, m_OddsArray[index], m_BetArray[index] > 0);
        item_controller.transform.localScale = Vector3.one;
        item_controller.transform.localRotation = Quaternion.identity;
        item_controller.transform.localPosition = Vector3.zero;
        m_ItemList.Add(item_controller);
    }

    /// <summary>
    /// 添加彩轮的金币结果
    /// </summary>
    void AddClearingResult(long _runn_value)
    {
        GameObject animal_item = MyHelpTools.AddChild(m_ItemRoot, m_ItemPrefab);
        AnimalPartyClearingItem item_controller = animal_item.GetComponent<AnimalPartyClearingItem>();
        // Coin entries show the amount in place of odds and always count as won.
        item_controller.SetInfo(_runn_value);
        item_controller.transform.localScale = Vector3.one;
        item_controller.transform.localRotation = Quaternion.identity;
        item_controller.transform.localPosition = Vector3.zero;
        m_ItemList.Add(item_controller);
        Debug.Log("添加一个彩轮结果:" + _runn_value);
    }
}
