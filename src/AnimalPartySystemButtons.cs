/*
 * Toggles a fan of system buttons. Opening flips the toggle button 180 degrees about z and slides
 * each button up to (i + 1) times m_ButtonSpace; closing turns it back and slides every button to
 * local zero. The buttons start closed, and the back button asks for confirmation before loading
 * the main menu scene.
 */
using UnityEngine;

public class AnimalPartySystemButtons : MonoBehaviour
{
    public GameObject m_GameButtonUp;
    public GameObject[] m_ButtonArray;

    public float m_ButtonSpace = 60.0f;

    private bool m_OpenState;

	void Start ()
    {
        CloseButtons();
	}

    public void OnButtonUp()
    {
        if (m_OpenState)
        {
            CloseButtons();
        }
        else
        {
            OpenButtons();
        }
    }

    public void OnButtonBack()
    {
        UIViewportManager.Instance.MessageBox("您确定要返回游戏大厅吗？", new EventDelegate(ExitGameYes), new EventDelegate(ExitGameNo));
    }

    private void ExitGameYes()
    {
        Application.LoadLevel("Main Menu");
    }

    private void ExitGameNo()
    {
    }

    private void CloseButtons()
    {
        m_OpenState = false;
        TweenRotation _tween = TweenRotation.Begin(m_GameButtonUp, 0.25f, Quaternion.Euler(Vector3.zero));
        _tween.method = UITweener.Method.EaseInOut;
        _tween.quaternionLerp = true;
        for (int i = 0; i < m_ButtonArray.Length; i++)
        {
            TweenPosition _tweenPos = TweenPosition.Begin(m_ButtonArray[i], 0.5f, Vector3.zero);
            _tweenPos.method = UITweener.Method.EaseInOut;
        }
    }

    private void OpenButtons()
    {
        m_OpenState = true;
        TweenRotation _tween = TweenRotation.Begin(m_GameButtonUp, 0.25f, Quaternion.Euler(0, 0, 180));
        _tween.method = UITweener.Method.EaseInOut;
        _tween.quaternionLerp = true;

        for (int i = 0; i < m_ButtonArray.Length; i++)
        {
            // With the default spacing of 60, buttons land at 60, 120, 180 and on.
            TweenPosition _tweenPos = TweenPosition.Begin(m_ButtonArray[i], 0.5f, Vector3.up * ((i + 1) * m_ButtonSpace));
            _tweenPos.method = UITweener.Method.EaseInOut;
        }
    }
}
