/*
 * Animates a vertical strip of three ZHX entries until it stops on the round's ZHX result. Sync
 * and countdown messages snap the strip to the index stored in the room's POINT_ZHX variable. A
 * result-state message starts a run that, after 0.8 s, steps one entry per tween through indices
 * 0, 1 and 2. The run stops once enough passes are counted and the index equals the result. It
 * then plays a sound, informs the bet manager and writes the index back to the room variable,
 * which the next sync or countdown reads.
 */
using UnityEngine;
using Sfs2X.Core;
using Sfs2X.Entities.Data;
using Sfs2X.Entities.Variables;

public class AnimalPartyRunningZXH : MonoBehaviour
{
    public AnimalPartyBetManager m_BetManager;

    public Transform m_RunRoot;
    public int m_CurrRun;

    public AnimalPartyCode.ZHX Result
    {
        get;
        private set;
    }

    public int ObjectIndex
    {
        get;
        private set;
    }

    /// <summary>
    /// Strip spacing: index i sits at y = i × m_WordHeiht, so index 2 is at 90 with the default 45.
    /// </summary>
    public float m_WordHeiht = 45;
    
    /// <summary>
    /// Number of times the strip must leave index 0 before it may stop.
    /// </summary>
    public int m_MinRun = 4;
    public float m_RunTimeOne = 0.25f;

    void Awake()
    {
        SmartFoxConnection.AddEventListener(SFSEvent.EXTENSION_RESPONSE, OnExtensionResponse);
    }

    void OnDestroy()
    {
        SmartFoxConnection.RemoveEventListener(SFSEvent.EXTENSION_RESPONSE, OnExtensionResponse);
    }

    void Start()
    {
        ObjectIndex = 0;

        m_RunRoot.gameObject.SetActive(true);
    }

    public void OnExtensionResponse(BaseEvent evt)
    {
        string cmd = (string)evt.Params[ParamKey.COMMAND];
        ISFSObject dataObj = (ISFSObject)evt.Params[ParamKey.PARAMS];

        if (cmd == RequestCode.ANIMAL_PARTY_SYNC)
        {
            Reset(SmartFoxConnection.Instance.GetLastJoinRoom().GetVariable(AnimalPartyCode.POINT_ZHX).GetIntValue());
        }
        if (cmd == RequestCode.GAME_COUNTDOWN)
        {
            Reset(SmartFoxConnection.Instance.GetLastJoinRoom().GetVariable(AnimalPartyCode.POINT_ZHX).GetIntValue());
        }

        if (cmd == RequestCode.GAME_STATE_CHANGE)
        {
            string currState = dataObj.GetUtfString(ParamKey.GAME_STATE);
            if (currState == AnimalPartyCode.STATE_RESULT)
            {
                ISFSObject result = dataObj.GetSFSObject(ParamKey.ANIMAL_PARTY_RESULT);
                ISFSArray list = result.GetSFSArray(AnimalPartyCode.RESULT_DATA);
                ShowResult((AnimalPartyCode.ZHX)list.GetSFSObject(0).GetInt("ZHX"));
            }
        }
    }

    void Reset(int _zxh)
    {
        // Removes a leftover tween so it cannot move the strip after the snap.
        TweenPosition t = m_RunRoot.GetComponent<TweenPosition>();
        if (t != null)
        {
            MyHelpTools.ToDoDestroy(t);
        }
        ObjectIndex = _zxh;
        Result = (AnimalPartyCode.ZHX)_zxh;
        m_RunRoot.localPosition = Vector3.up * (ObjectIndex * m_WordHeiht);
    }

    void ShowResult(AnimalPartyCode.ZHX _zxh)
    {
        m_CurrRun = 0;
        Result = _zxh;
        m_RunRoot.localPosition = Vector3.up * (ObjectIndex * m_WordHeiht);
        Invoke("RunningToNext", 0.8f);
    }

    void RunningToNext()
    {
        // Stops only once enough passes are counted and the index equals the result. From index 0
        // with m_MinRun 4 and result 2, that takes 11 steps, or 2.75 s at 0.25 s a step.
        if (m_CurrRun >= m_MinRun && ObjectIndex==(int)Result)
        {
            // The sound index is 4 plus the stopped index, so one of 4, 5 or 6.
            GameAudioManager.Instance.PlaySpecial(4 + ObjectIndex);
            Debug.Log(string.Format("庄闲和旋转完成 : {0}", Result));
            m_BetManager.OnZXHRunningFinihsed(Result);
            SFSRoomVariable uv = new SFSRoomVariable(AnimalPartyCode.POINT_ZHX, ObjectIndex);
            SmartFoxConnection.Instance.GetLastJoinRoom().SetVariable(uv);
        }
        else
        {
            // Passes are counted only when leaving index 0; from = zero snaps the strip back to
            // the top after the wrap-around step.
            if (ObjectIndex==0)
            {
                m_CurrRun++;
                ObjectIndex++;
                TweenPosition run= TweenPosition.Begin(m_RunRoot.gameObject, m_RunTimeOne, Vector3.up * (ObjectIndex * m_WordHeiht));
                run.from = Vector3.zero;
                run.eventReceiver = gameObject;
                run.callWhenFinished = "ZXHRunningOneFinished";
            }
            else
            {
                ObjectIndex++;
                // From index 2 this targets 3 × height, one slot past the last entry, before the
                // index wraps to 0 below.
                TweenPosition run= TweenPosition.Begin(m_RunRoot.gameObject, m_RunTimeOne, Vector3.up * (ObjectIndex * m_WordHeiht));
                run.eventReceiver = gameObject;
                run.callWhenFinished = "ZXHRunningOneFinished";
            }
        }
        ObjectIndex = ObjectIndex % 3;
    }

    void ZXHRunningOneFinished()
    {
        RunningToNext();
    }
}
