/*
 * Plays a one-shot reward box for a given amount, then destroys itself. SetObjectValue stores the
 * amount, picks textures from the joined room's name and gold variable, and scales the box in.
 * Each later step is started by the previous tween's finish callback or by a timed Invoke. In
 * order, the XYCL root pops in and out, the start button appears, and the can-bet hint bobs. The
 * wheel then spins to the slot for the amount, the glint flashes, the GXZJ panel shows the amount,
 * and the box shrinks away. Callbacks are looked up by method name, so renaming a step breaks the
 * chain.
 */
using UnityEngine;
using Sfs2X.Entities.Data;
using Sfs2X.Entities.Variables;

public class AnimalPartyRunningBox : MonoBehaviour
{
    public UITexture m_RunningTexture;
    public UITexture m_GoldTexutre;
    public Texture2D[] m_Textures;
    public Texture2D[] m_TexutresGold;

    public GameObject m_XYCLRoot;
    public GameObject m_RunRoot;
    public GameObject m_ButtonStart;
    public GameObject m_CanBetRoot;
    public GameObject m_GlintLight;
    public GameObject m_GXZJRoot;
    public GameObject m_GXZJEffectRoot;
    public UIScoreObject m_ScoreObject;

    /// <summary>
    /// Amount passed to SetObjectValue; it picks the spin target and is shown on the GXZJ score.
    /// </summary>
    long m_ObjectValue;

    /// <summary>
    /// Base scale-tween duration; the XYCL close uses half of it, 0.075 s at the default 0.15.
    /// </summary>
    public float m_OpenTime = 0.15f;

    void Start()
    {

    }

    public void SetObjectValue(long _value)
    {
        TweenScale enter = TweenScale.Begin(gameObject, m_OpenTime, Vector3.one * 0.75f);
        // The box grows from 0.01 but stops at 0.75 scale, not full size.
        enter.from = Vector3.one * 0.01f;
        enter.method = UITweener.Method.EaseInOut;
        enter.eventReceiver = gameObject;
        enter.callWhenFinished = "RunningBoxFinished";

        // Resets the child roots so only the spinning root is visible when the sequence begins.
        m_RunRoot.SetActive(true);
        m_XYCLRoot.SetActive(false);
        m_ButtonStart.SetActive(false);
        m_CanBetRoot.SetActive(false);
        m_GlintLight.SetActive(false);
        m_GXZJRoot.SetActive(false);
        m_GXZJEffectRoot.SetActive(false);

        string name = SmartFoxConnection.Instance.GetLastJoinRoom().Name;
        // Names are checked in order against three substrings for m_Textures indices 0 to 2, and
        // any other name uses index 3, so the array needs at least four entries.
        if (name.Contains("新手房"))
        {
            m_RunningTexture.mainTexture = m_Textures[0];
        }else if (name.Contains("初级房"))
        {
            m_RunningTexture.mainTexture = m_Textures[1];
        }else if (name.Contains("中级房"))
        {
            m_RunningTexture.mainTexture = m_Textures[2];
        }
        else
        {
            m_RunningTexture.mainTexture = m_Textures[3];
        }

        int isUseGold = 0;
        UserVariable uv = SmartFoxConnection.Instance.GetLastJoinRoom().GetVariable(AnimalPartyCode.IS_USER_GOLD);
        isUseGold = uv.GetIntValue();
        // A positive room value selects m_TexutresGold[1]; zero or less selects [0].
        if (isUseGold > 0)
        {
            m_GoldTexutre.mainTexture = m_TexutresGold[1];
        }
        else
        {
            m_GoldTexutre.mainTexture = m_TexutresGold[0];
        }

        m_ObjectValue = _value;
    }

    void RunningBoxFinished()
    {
        m_XYCLRoot.SetActive(true);
        TweenScale enter = TweenScale.Begin(m_XYCLRoot, m_OpenTime, Vector3.one);
        enter.from = Vector3.one * 0.01f;
        enter.method = UITweener.Method.EaseInOut;
        enter.eventReceiver = gameObject;
        enter.callWhenFinished = "XYCLScaleFinished";
        GameAudioManager.Instance.PlaySpecial(32);
    }

    void XYCLScaleFinished()
    {
        // Holds the XYCL root at full size for 0.5 s before it shrinks.
        Invoke("XYCLBeginClose", 0.5f);
    }

    void XYCLBeginClose()
    {

        TweenScale close = TweenScale.Begin(m_XYCLRoot, m_OpenTime * 0.5f, Vector3.one * 0.01f);
        close.method = UITweener.Method.EaseInOut;
        close.eventReceiver = gameObject;
        close.callWhenFinished = "XYCLClosedFinished";
    }

    void XYCLClosedFinished()
    {
        m_XYCLRoot.SetActive(false);
        m_ButtonStart.SetActive(true);
        TweenScale open = TweenScale.Begin(m_ButtonStart, m_OpenTime, Vector3.one);
        open.from = Vector3.one * 0.01f;
        open.method = UITweener.Method.EaseInOut;
        open.eventReceiver = gameObject;
        open.callWhenFinished = "ButtonStartScaleFinished";
    }

    void ButtonStartScaleFinished()
    {
        m_CanBetRoot.SetActive(true);
        TweenPosition start = TweenPosition.Begin(m_CanBetRoot, 0.8f, Vector3.down * 15f);
        // PingPong keeps the hint bobbing 15 units down and back every 0.8 s until the root is
        // hidden.
        start.style = UITweener.Style.PingPong;
        start.method = UITweener.Method.EaseOut;
        // All three timers start now: the sound at 3 s, the spin at 3.5 s and the hide at 4 s. The
        // spin already hides the root, so the 4 s call finds it hidden.
        Invoke("PlayStartSound", 3);
        Invoke("OnStartButton", 3.5f);
        Invoke("CloseCanBet", 4f);
    }

    void PlayStartSound()
    {
        GameAudioManager.Instance.PlaySpecial(33);
    }

    void CloseCanBet()
    {
        m_CanBetRoot.SetActive(false);
    }

    /// <summary>
    /// 寻找金额的位置
    /// </summary>
    /// <param name="_value"></param>
    int FindIndexOfValue(long _value)
    {
        return AnimalPartyRunBoxValue.GetRunIndex(SmartFoxConnection.Instance.GetLastJoinRoom().Name,_value);
    }

    void OnStartButton()
    {
        m_CanBetRoot.SetActive(false);
        m_ButtonStart.SetActive(false);

        int _target = FindIndexOfValue(m_ObjectValue);
        // Each slot is worth 15 units of the spin's final value, so slot 4 gives 60.
        float value = _target * 15;
        TweenRunning run = TweenRunning.BeginFront(m_RunRoot, 10, 10, value);
        run.Axis = Vector3.back;
        run.style = UITweener.Style.Once;
        run.eventReceiver = gameObject;
        run.callWhenFinished = "RunningFinished";
        Debug.Log(string.Format("旋转目标为{0},金额为{1}", _target, m_ObjectValue));

        GameAudioManager.Instance.PlaySpecial(34);
    }

    void RunningFinished()
    {
        GameAudioManager.Instance.PlaySpecial(35);
        m_GlintLight.SetActive(true);
        GlintGameObject glint = m_GlintLight.AddComponent<GlintGameObject>();
        glint.m_FPS = 2;
        glint.m_OnStop = 2.5f;
        // The next step waits the same 2.5 s that is set as the glint's m_OnStop.
        Invoke("StartGXZJEffectScale",glint.m_OnStop);
    }

    void StartGXZJEffectScale()
    {
        GameAudioManager.Instance.PlaySpecial(36);
        m_GXZJEffectRoot.SetActive(true);
        // The effect root leads the GXZJ panel by 0.25 s.
        Invoke("StartGXZJScale", 0.25f);
    }

    void StartGXZJScale()
    {
        m_GXZJRoot.SetActive(true);
        // Set before the panel scales in, so the panel opens already showing the amount.
        m_ScoreObject.Score = m_ObjectValue;
        TweenScale open = TweenScale.Begin(m_GXZJRoot, m_OpenTime, Vector3.one);
        open.from = Vector3.one * 0.01f;
        open.method = UITweener.Method.EaseInOut;
        open.eventReceiver = gameObject;
        open.callWhenFinished = "GXZJScaleFinished";
    }

    void GXZJScaleFinished()
    {
        // The reward stays up for 3 s before the whole box shrinks.
        Invoke("CloseAllScale", 3);
    }

    void CloseAllScale()
    {
        TweenScale open = TweenScale.Begin(gameObject, m_OpenTime, Vector3.one * 0.01f);
        open.method = UITweener.Method.EaseInOut;
        open.eventReceiver = gameObject;
        open.callWhenFinished = "RealDestroy";
    }

    void RealDestroy()
    {
        // Last step of the chain; it destroys the whole box, so each box plays its sequence once.
        MyHelpTools.ToDoDestroy(gameObject);
    }
}
