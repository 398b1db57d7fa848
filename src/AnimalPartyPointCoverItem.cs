/*
 * Swings a cover open by turning it a quarter turn about Z from the rotation it had at Start, and
 * turns it back to close; callers pass the receiver and the method name to call when the turn
 * ends.
 */
using UnityEngine;

public class AnimalPartyPointCoverItem : MonoBehaviour
{
    Vector3 m_StartRoot = Vector3.zero;


    void Start()
    {
        // Saved once; a cover opened before Start runs would turn from a zero rotation.
        m_StartRoot = transform.localRotation.eulerAngles;
    }

    public void OpenCover(float _dis, GameObject _eventReceive, string _callWhenFinished)
    {
        // Vector3.back is negative Z, so a start rotation of (0,0,30) opens to (0,0,-60).
        TweenRotation tween = TweenRotation.Begin(gameObject, _dis, Quaternion.Euler(m_StartRoot + Vector3.back * 90f));
        tween.method = UITweener.Method.EaseInOut;
        tween.quaternionLerp = true;
        tween.eventReceiver = _eventReceive;
        tween.callWhenFinished = _callWhenFinished;
    }

    public void CloseCover(float _dis, GameObject _eventReceive, string _callWhenFinished)
    {
        TweenRotation tween = TweenRotation.Begin(gameObject, _dis,Quaternion.Euler(m_StartRoot));
        tween.method = UITweener.Method.EaseInOut;
        tween.quaternionLerp = true;
        tween.eventReceiver = _eventReceive;
        tween.callWhenFinished = _callWhenFinished;
    }

    /// <summary>
    /// Open and close call each other with 3 s turns, so one call keeps the cover swinging.
    /// </summary>
    void TestOpenFinished()
    {
        CloseCover(3f, gameObject, "TestCloseFinished");
    }

    void TestCloseFinished()
    {
        OpenCover(3f, gameObject, "TestOpenFinished");
    }

}
