/*
 * Drives the point board's covers and three optional centre displays: the big-three, big-four and
 * gift-light roots. Start collects the child cover items and hides all three roots. One of the
 * OpenCoverOn methods then shows a root, scales it up from 0.1 and opens the covers, and each
 * root's running animation is started from its scale tween's finish callback. While a root is
 * active, server position updates and the final stop are forwarded to it; inactive roots ignore
 * them. CloseCover shrinks the active roots and closes the covers, and CloseCoverFinished hides
 * all three roots for the next round.
 */
using UnityEngine;
using Sfs2X.Entities.Data;

public class AnimalPartyPointCoverManager : MonoBehaviour
{
    public AnimalPartyBigThreeRoot m_BigThreeRoot;
    public AnimalPartyBigFourRoot m_BigFourRoot;
    public AnimalPartyBigGiftLightRoot m_BigGiftLightRoot;

    /// <summary>
    /// Filled in Start from the child cover items, so any value set in the inspector is replaced
    /// once Start runs.
    /// </summary>
    public AnimalPartyPointCoverItem[] m_CoverArray;

    /// <summary>
    /// Base duration for the tweens here: covers move over this time, roots grow over 0.75 times it
    /// and shrink over 1.25 times it, so at 1.0 a root grows in 0.75 s and shrinks in 1.25 s.
    /// </summary>
    public float m_OpenCoverTime = 1.00f;

    void Start()
    {
        m_CoverArray = GetComponentsInChildren<AnimalPartyPointCoverItem>();
        m_BigThreeRoot.gameObject.SetActive(false);
        m_BigFourRoot.gameObject.SetActive(false);
        m_BigGiftLightRoot.gameObject.SetActive(false);
    }

    /// <summary>
    /// 服务器同步当前位置
    /// </summary>
    /// <param name="_item"></param>
    public void UpdateCurrAnimal(AnimalPartyAnimalItem _item)
    {
        // Forwarded only while the big-three root is shown; in rounds without it the call does
        // nothing.
        if (m_BigThreeRoot.gameObject.activeSelf)
        {
            m_BigThreeRoot.SetAnimal(_item.m_Type);
        }
    }

    /// <summary>
    /// 服务器同步当前位置
    /// </summary>
    /// <param name="_item"></param>
    public void UpdateCurrColor(AnimalPartyColorItem _item)
    {
        if (m_BigFourRoot.gameObject.activeSelf)
        {
            m_BigFourRoot.SetCupColor(_item.m_Type);
        }
    }

    /// <summary>
    /// Applies the final stop to each display that is active: the gift light marks the animal with
    /// the color, the big-three root gets the animal type and the big-four root gets the color.
    /// </summary>
    public void UpdatePointToAnimal(int _index, AnimalPartyCode.Color _color, AnimalPartyAnimalItem _ani)
    {
        if (m_BigGiftLightRoot.gameObject.activeSelf)
        {
            _ani.SetWinOnGiftLight(_color);
        }

        if (m_BigThreeRoot.gameObject.activeSelf)
        {
            m_BigThreeRoot.SetObjectAnimal(_ani.m_Type);
        }

        if (m_BigFourRoot.gameObject.activeSelf)
        {
            m_BigFourRoot.SetObjectColor(_color);
        }
    }

    public void StartRunningCurrIndex(int _count)
    {
        if (m_BigGiftLightRoot.gameObject.activeSelf==true)
        {
            m_BigGiftLightRoot.SetIndex(_count);
        }
    }

    public void OpenCover()
    {
        GameAudioManager.Instance.PlaySpecial(30);
        foreach (AnimalPartyPointCoverItem item in m_CoverArray)
        {
            // Each cover calls back by method name on this GameObject, so renaming
            // OpenCoverFinished breaks the callback.
            item.OpenCover(m_OpenCoverTime, gameObject, "OpenCoverFinished");
        }
    }

    void OpenCoverFinished()
    {

    }

    public void CloseCover()
    {
        if (m_BigThreeRoot.gameObject.activeSelf)
        {
            m_BigThreeRoot.StopRunning();
            // Shrinks to 0.1 rather than zero, the same scale the open methods start from.
            TweenScale.Begin(m_BigThreeRoot.gameObject, m_OpenCoverTime * 1.25f, Vector3.one * 0.1f);
        }

        if (m_BigFourRoot.gameObject.activeSelf)
        {
            TweenScale.Begin(m_BigFourRoot.gameObject, m_OpenCoverTime * 1.25f, Vector3.one * 0.1f);
        }

        if (m_BigGiftLightRoot.gameObject.activeSelf)
        {
            TweenScale.Begin(m_BigGiftLightRoot.gameObject, m_OpenCoverTime * 1.25f, Vector3.one * 0.1f);
        }

        GameAudioManager.Instance.PlaySpecial(30);

        foreach (AnimalPartyPointCoverItem item in m_CoverArray)
        {
            item.CloseCover(m_OpenCoverTime, gameObject, "CloseCoverFinished");
        }
    }

    /// <summary>
    /// Called by name from the covers once they close. Both big roots are hidden whatever their
    /// state, while the gift-light index is reset to 0 only when that root was shown, before it too
    /// is hidden.
    /// </summary>
    void CloseCoverFinished()
    {
        m_BigThreeRoot.gameObject.SetActive(false);
        m_BigFourRoot.gameObject.SetActive(false);
        if (m_BigGiftLightRoot.gameObject.activeSelf == true)
        {
            m_BigGiftLightRoot.SetIndex(0);
        }
        m_BigGiftLightRoot.gameObject.SetActive(false);
    }

    public void OpenCoverOnBigThree()
    {
        m_BigThreeRoot.gameObject.SetActive(true);
        TweenScale bigthree = TweenScale.Begin(m_BigThreeRoot.gameObject, m_OpenCoverTime * 0.75f, Vector3.one);
        // Overrides the tween's start so the root grows from 0.1 to full size, whether a close
        // left it shrunk or it is at full scale.
        bigthree.from = Vector3.one * 0.1f;
        bigthree.eventReceiver = gameObject;
        bigthree.callWhenFinished = "OpenBigThreeFinished";
        
        m_BigThreeRoot.StartRunning();

        foreach (AnimalPartyPointCoverItem item in m_CoverArray)
        {
            item.OpenCover(m_OpenCoverTime, gameObject, "OpenCoverFinished");
        }
    }

    void OpenBigThreeFinished()
    {
        m_BigThreeRoot.StartRunning();
    }

    public void OpenCoverOnBigFour()
    {
        m_BigFourRoot.gameObject.SetActive(true);
        TweenScale bigfour = TweenScale.Begin(m_BigFourRoot.gameObject, m_OpenCoverTime * 0.75f, Vector3.one);
        bigfour.from = Vector3.one * 0.1f;
        bigfour.eventReceiver = gameObject;
        bigfour.callWhenFinished = "OpenBigFourFinished";
        foreach (AnimalPartyPointCoverItem item in m_CoverArray)
        {
            item.OpenCover(m_OpenCoverTime, gameObject, "OpenCoverFinished");
        }
        
    }

    void OpenBigFourFinished()
    {
        // Runs from the grow-in tween's finish callback, so the big-four animation starts only
        // once the root is at full size.
        m_BigFourRoot.StartRunning();
    }

    public void OpenCoverOnGiftLight()
    {
        m_BigGiftLightRoot.gameObject.SetActive(true);
        TweenScale giftlight= TweenScale.Begin(m_BigGiftLightRoot.gameObject, m_OpenCoverTime * 0.75f, Vector3.one);
        giftlight.from = Vector3.one * 0.1f;
        giftlight.eventReceiver = gameObject;
        giftlight.callWhenFinished = "OpenGiftLightFinished";

        foreach (AnimalPartyPointCoverItem item in m_CoverArray)
        {
            item.OpenCover(m_OpenCoverTime, gameObject, "OpenCoverFinished");
        }
    }

    void OpenGiftLightFinished()
    {
        m_BigGiftLightRoot.StartRunning();
    }

    public void StopGiftLightRunning(int _count)
    {
        
    }
}
