/*
 * Shows one entry of the round's result panel: an animal-and-colour bet, a ZHX bet, or a plain
 * coin amount, each with its odds or value in the score label. One of the SetInfo overloads must
 * run first, since it fills the sprites and records whether the entry won, and ShowEffect then
 * reads that flag. ShowEffect waits, then swells the head root to double size and back while every
 * child sprite dips in alpha; a winning entry's effect sprite also flashes. The delayed call and
 * the tween finish handlers are found by method name, so renaming any of them stops the chain
 * without an error.
 */
using UnityEngine;

public class AnimalPartyClearingItem : MonoBehaviour
{
    public GameObject m_HeadObjectRoot;
    public UISprite m_AnimalHead;
    public UISprite m_AnimalButtom;
    public UISprite m_AnimalEffect;
    public UIScoreObject m_LabelOdd;
    /// <summary>
    /// Set by every SetInfo overload and read by ShowEffect and OnEffectFinished; it keeps the
    /// value from the last SetInfo call.
    /// </summary>
    protected bool m_IsWin = false;
    /// <summary>
    /// Overwritten by each ShowEffect call; the scale tweens take half of it each way, and the
    /// alpha dip takes 35% going down and 65% coming back.
    /// </summary>
    protected float m_EffectTime = 1f;

    void Start()
    {

    }

    public void SetInfo(AnimalPartyCode.Animal _animal, AnimalPartyCode.Color _color,int _odd, bool _win)
    {
        // Reactivates the entry and its head, which the coin-value overload hides, so a reused
        // entry shows its head again.
        gameObject.SetActive(true);
        m_AnimalHead.gameObject.SetActive(true);
        m_AnimalHead.enabled = true;
        switch (_color)
        {
            case AnimalPartyCode.Color.Yellow:
                m_AnimalButtom.spriteName = "圈黄";
                break;
            case AnimalPartyCode.Color.Green:
                m_AnimalButtom.spriteName = "圈绿";
                break;
            case AnimalPartyCode.Color.Red:
                m_AnimalButtom.spriteName = "圈红";
                break;
            // Any other colour value falls back to the plain bottom sprite.
            default:
                m_AnimalButtom.spriteName = "闲结算底";
                break;
        }

        switch (_animal)
        {
            case AnimalPartyCode.Animal.Rabbit:
                m_AnimalHead.spriteName = "圈-兔子";
                break;
            case AnimalPartyCode.Animal.Monkey:
                m_AnimalHead.spriteName = "圈-猴子";
                break;
            case AnimalPartyCode.Animal.Panda:
                m_AnimalHead.spriteName = "圈-熊猫";
                break;
            case AnimalPartyCode.Animal.Lion:
                m_AnimalHead.spriteName = "圈-狮子";
                break;
            // An unknown animal leaves the head sprite as it was.
            default:
                break;
        }

        // Resizes both sprites to the native size of their new images, since the sprite names were
        // just changed.
        m_AnimalHead.MakePixelPerfect();
        m_AnimalButtom.MakePixelPerfect();
        m_LabelOdd.Score = _odd;

        m_AnimalEffect.gameObject.SetActive(false);

        m_IsWin = _win;

    }

    public void SetInfo(AnimalPartyCode.ZHX _zhx, int _odd, bool _win)
    {
        gameObject.SetActive(true);
        m_AnimalHead.gameObject.SetActive(true);
        m_AnimalHead.enabled = true;
        m_AnimalButtom.spriteName = "闲结算底";
        switch (_zhx)
        {
            case AnimalPartyCode.ZHX.Z:
                m_AnimalHead.spriteName = "字庄拷贝";
                break;
            case AnimalPartyCode.ZHX.H:
                m_AnimalHead.spriteName = "字和拷贝";
                break;
            case AnimalPartyCode.ZHX.X:
                m_AnimalHead.spriteName = "字闲拷贝";
                break;
            default:
                break;
        }

        m_AnimalHead.MakePixelPerfect();
        m_AnimalButtom.MakePixelPerfect();
        m_LabelOdd.Score = _odd;

        m_AnimalEffect.gameObject.SetActive(false);

        m_IsWin = _win;
    }

    public void SetInfo(long _value)
    {
        gameObject.SetActive(true);
        // Coin entries have no head, so only the bottom sprite and the amount show, and they
        // always count as won.
        m_AnimalHead.gameObject.SetActive(false);
        m_AnimalButtom.spriteName = "彩轮小中";

        m_AnimalButtom.MakePixelPerfect();
        m_LabelOdd.Score = _value;
        m_AnimalEffect.gameObject.SetActive(false);
        m_IsWin = true;
    }

    public void ShowEffect(float _waiting, float _effect_time)
    {
        gameObject.SetActive(true);
        m_EffectTime = _effect_time;
        // The scale-and-fade starts after the delay, while the win flash below starts at once.
        // With the manager's 0.15 s per index, the entry at index 3 starts at 0.45 s.
        base.Invoke("OnRealShowEffect", _waiting);

        if (m_IsWin)
        {
            m_AnimalEffect.gameObject.SetActive(true);
            // Flashes the effect sprite between transparent and white, 0.35 s each way, and keeps
            // going because the style is PingPong.
            TweenColor alpha = TweenColor.Begin(m_AnimalEffect.gameObject, 0.35f, Color.white);
            alpha.from = Color.white * 0f;
            alpha.method = UITweener.Method.EaseInOut;
            alpha.style = UITweener.Style.PingPong;
        }
    }

    void OnRealShowEffect()
    {
        // Grows the head root to twice its size in half the effect time, and OnEffectFinished
        // shrinks it back in the other half; an effect time of 0.75 gives 0.375 s each way.
        TweenScale ts = TweenScale.Begin(m_HeadObjectRoot, m_EffectTime * 0.5f, Vector3.one * 2f);
        ts.method = UITweener.Method.EaseInOut;
        ts.eventReceiver = gameObject;
        ts.callWhenFinished = "OnEffectFinished";

        // This includes the effect sprite and any sprites under the head root, so all of them dip
        // together.
        UISprite[] sprites = GetComponentsInChildren<UISprite>();

        foreach (UISprite sp in sprites)
        {
            TweenAlpha ta = TweenAlpha.Begin(sp.gameObject, m_EffectTime * 0.35f, 0.2f);
            ta.method = UITweener.Method.EaseInOut;
            ta.eventReceiver = gameObject;
            ta.callWhenFinished = "SpriteTweenAlphaFinished";
        }
    }

    void OnEffectFinished()
    {
        TweenScale ts = TweenScale.Begin(m_HeadObjectRoot, m_EffectTime * 0.5f, Vector3.one);
        ts.method = UITweener.Method.EaseInOut;
        if (m_IsWin)
        {
            ts.eventReceiver = gameObject;
            ts.callWhenFinished = "OnPlayWinEffect";
        }
    }

    private void SpriteTweenAlphaFinished(UITweener _tw)
    {
        // _tw is the tween that just ended, so the same sprite fades back up to full alpha.
        TweenAlpha ta = TweenAlpha.Begin(_tw.gameObject, m_EffectTime * 0.65f, 1f);
        ta.method = UITweener.Method.EaseInOut;
        ta.eventReceiver = gameObject;
        ta.callWhenFinished = "SpriteTweenAlphaFinished";
    }

    void OnPlayWinEffect()
    {
    }

    void WinEffectFinished(GameObject go)
    {
        MyHelpTools.ToDoDestroy(go.transform.parent.gameObject);
    }
}
