/*
 * Shows a loading screen for the main game scene. Start resets the slider and label, then starts a
 * coroutine that begins loading the scene asynchronously and stores the operation. Each frame,
 * Update copies the operation's progress into the slider and a percentage label.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AnimalPartyLoading : MonoBehaviour {

    public UISlider m_Slider;
    public UILabel m_LabelInfo;
    private AsyncOperation async;

    void Start () {

        m_Slider.value = 0;
        m_LabelInfo.text = "正在加载3D动物...";
        StartCoroutine(loadScene());
    }
	
	void Update () {
        if (async != null)
        {
            // Progress runs from 0 to 1, and the int cast truncates, so 0.457 shows as 45.
            int progess = (int)(async.progress * 100);

            m_LabelInfo.text = string.Format("正在加载3D动物{0}%...", progess);

            m_Slider.value = async.progress;
        }
	}

    IEnumerator loadScene()
    {
        async = Application.LoadLevelAsync("Animal Party Main Game");

        yield return async;
    }

    void ExitGameYes()
    {
        SmartFoxConnection.NotifExit();
        Application.Quit();
    }

    void ExitGameNo()
    {

    }
}
