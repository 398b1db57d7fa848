/*
 * Tweens this object between its starting local pose and two configured poses. Start records the
 * starting pose. ToCenter and ToBigFour turn the spotlight on, tween position and rotation over
 * m_CameraMoveTime or half of it, and call func on go when the position tween ends. Reset turns
 * the spotlight off, removes the tween components and snaps back to the recorded pose, while
 * ToBack tweens back in a quarter of the time.
 */
using UnityEngine;

public class AnimalPartyCameraWorkfow : MonoBehaviour 
{
    public GameObject m_SpotlightObject;

    public Vector3 m_CameraPositionObject = Vector3.zero;
    public Vector3 m_CameraRotationObject = Vector3.zero;

    public Vector3 m_CameraPositionBigFourObject = Vector3.zero;
    public Vector3 m_CameraRotationBigFourObject = Vector3.zero;

    public float m_CameraMoveTime = 4.0f;

    private Vector3 m_CameraPosition = Vector3.zero;
    private Quaternion m_CameraRotation = Quaternion.identity;

    void Start()
    {
        // Reset and ToBack return to this pose; before Start they would use zero position and
        // identity rotation.
        m_CameraPosition = transform.localPosition;
        m_CameraRotation = transform.localRotation;
    }

    public void Reset()
    {
        m_SpotlightObject.SetActive(false);

        // TweenPosition.Begin and TweenRotation.Begin add their tweens to this object, so Reset
        // looks for them here before snapping back.
        TweenPosition tp = GetComponent<TweenPosition>();
        if (tp != null)
        {
            MyHelpTools.ToDoDestroy(tp);
        }

        TweenRotation tr = GetComponent<TweenRotation>();
        if (tr != null)
        {
            MyHelpTools.ToDoDestroy(tr);
        }

        transform.localPosition = m_CameraPosition;
        transform.localRotation = m_CameraRotation;
    }

    public void ToCenter(GameObject go, string func)
    {
        m_SpotlightObject.SetActive(true);

        TweenPosition tp = TweenPosition.Begin(gameObject, m_CameraMoveTime, m_CameraPositionObject);
        tp.method = UITweener.Method.EaseInOut;
        // Only the position tween reports completion; the rotation tween has the same duration, so
        // both finish together.
        tp.eventReceiver = go;
        tp.callWhenFinished = func;

        TweenRotation tr = TweenRotation.Begin(gameObject, m_CameraMoveTime, Quaternion.Euler(m_CameraRotationObject));
        tr.method = UITweener.Method.EaseInOut;
    }

    public void ToBigFour(GameObject go, string func)
    {
        m_SpotlightObject.SetActive(true);

        // Half the move time: 2 s with the default of 4.
        TweenPosition tp = TweenPosition.Begin(gameObject, m_CameraMoveTime * 0.5f, m_CameraPositionBigFourObject);
        tp.method = UITweener.Method.EaseInOut;
        tp.eventReceiver = go;
        tp.callWhenFinished = func;

        TweenRotation tr = TweenRotation.Begin(gameObject, m_CameraMoveTime * 0.5f, Quaternion.Euler(m_CameraRotationBigFourObject));
        tr.method = UITweener.Method.EaseInOut;
    }

    //后退
    void ToBack(GameObject go, string func)
    {
        // A quarter of the move time: 1 s with the default of 4.
        TweenPosition tp = TweenPosition.Begin(gameObject, m_CameraMoveTime * 0.25f, m_CameraPosition);
        tp.method = UITweener.Method.EaseInOut;
        tp.eventReceiver = go;
        tp.callWhenFinished = func;

        TweenRotation tr = TweenRotation.Begin(gameObject, m_CameraMoveTime * 0.25f, m_CameraRotation);
        tr.method = UITweener.Method.EaseInOut;
    }
}
