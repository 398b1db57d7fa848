/*
 * Drives a set of animal models and spawned effects. StartRunning spawns the first effect prefab
 * and activates its descendants 0.15 s later, and SetObjectAnimal shows one animal after 0.35 s.
 * SetRunningFinished turns the root, swaps in the second effect and sends the camera to the
 * center. The camera's finish callback plays the Show animation, then a sound after 0.3 s, and
 * after 3 s sends the stored message to the stored receiver. CanUpdate lets SetAnimal switch
 * models at most once per 0.25 s.
 */
using UnityEngine;

public class AnimalPartyBigThreeRoot : MonoBehaviour
{
    public GameObject m_EffectPrefab1;
    public GameObject m_EffectPrefab2;

    public GameObject[] m_Animals;

    bool CanUpdate = false;

    private GameObject m_EffectObject;

    private AnimalPartyCameraWorkfow m_CamerToNormal;
    private GameObject m_WinEventReceiver;
    private string m_WinCallWhenFinished = string.Empty;

    void Start()
    {
        foreach (GameObject go in m_Animals)
        {
            Animator ani = go.GetComponentInChildren<Animator>();
            if (ani != null)
            {
                // Each animal's first child Animator is stopped at start; animals without one are
                // skipped.
                ani.StopPlayback();
            }
        }
    }

    public void StartRunning()
    {
        // Only one effect instance exists at a time, so a running one is destroyed before the new
        // spawn.
        if (m_EffectObject != null)
        {
            MyHelpTools.ToDoDestroy(m_EffectObject);
            m_EffectObject = null;
        }

        m_EffectObject = MyHelpTools.AddChild(this.gameObject, m_EffectPrefab1);

        Invoke("CreateRunEffect",0.15f);

        CanUpdate = true;
    }

    void CreateRunEffect()
    {
        SetObjectActive(m_EffectObject.transform, true);
    }

    /// <summary>
    /// Recursively activates or deactivates every descendant of t, but not t itself.
    /// </summary>
    void SetObjectActive(Transform t, bool _value)
    {
        for (int i = 0; i < t.childCount; ++i)
        {
            Transform trans = t.GetChild(i);
            trans.gameObject.SetActive(_value);

            SetObjectActive(trans, _value);
        }
    }

    public void StopRunning()
    {
        // Without this cancel, a pending reveal would run after m_EffectObject is set to null and
        // would dereference null.
        CancelInvoke("CreateRunEffect");
        if (m_EffectObject != null)
        {
            MyHelpTools.ToDoDestroy(m_EffectObject);
            m_EffectObject = null;
        }
    }

    void UpdateCanSetAnimal()
    {
        CanUpdate = true;
    }

    private AnimalPartyCode.Animal m_ObjectAnimal = AnimalPartyCode.Animal.Rabbit;

    public void SetObjectAnimal(AnimalPartyCode.Animal _curr_ani)
    {
        // Opens the gate so the delayed SetEndedAnimal can switch models.
        CanUpdate = true;

        m_ObjectAnimal = _curr_ani;

        Invoke("SetEndedAnimal", 0.35f);
    }

    public void SetRunningFinished(AnimalPartyCameraWorkfow _camera, AnimalPartyAnimalItem _ani ,GameObject _go, string _function, float _currAngle)
    {
        m_CamerToNormal = _camera;
        m_WinEventReceiver = _go;
        m_WinCallWhenFinished = _function;

        // ToCenter calls back CameraWorkowToCenterFinished on this object when the camera's
        // position tween ends.
        m_CamerToNormal.ToCenter(this.gameObject, "CameraWorkowToCenterFinished");

        // For example, _currAngle 90 gives a target of 540 degrees, the same turn as 180.
        float angle = 360 - _currAngle + 270;
        
        TweenRotation tr = TweenRotation.Begin(this.gameObject, 2f, Quaternion.Euler(0, angle, 0));
        tr.method = UITweener.Method.EaseInOut;

        if (m_EffectObject != null)
        {
            MyHelpTools.ToDoDestroy(m_EffectObject);
            m_EffectObject = null;
        }

        m_EffectObject = MyHelpTools.AddChild(this.gameObject, m_EffectPrefab2);
    }

    void StartToCenter()
    {
        m_CamerToNormal.ToCenter(this.gameObject, "CameraWorkowToCenterFinished");
    }

    void CameraWorkowToCenterFinished()
    {
        foreach (GameObject go in m_Animals)
        {
            Animator ani = go.GetComponentInChildren<Animator>();
            if (ani != null)
            {
                // Every animal's Animator gets State set to Show, including inactive ones.
                ani.SetInteger("State", (int)AnimalPartyCode.Animal_Animation.Show);
            }
        }

        Invoke("ShowAnimationFinished", 3f);
        Invoke("PlayerAnimalSound", 0.3f);
    }

    void PlayerAnimalSound()
    {
        // The sound id is Special_Voice_Start offset by the animal's enum value.
        GameAudioManager.Instance.PlaySpecial(AnimalPartyCode.Special_Voice_Start + (int)m_ObjectAnimal);
    }

    void ShowAnimationFinished()
    {
        MyHelpTools.SendMessageToGameObject(m_WinEventReceiver, m_WinCallWhenFinished, false);
    }

    void SetEndedAnimal()
    {
        SetAnimal(m_ObjectAnimal);
    }

    public void SetAnimal(AnimalPartyCode.Animal _ani)
    {
        if (CanUpdate)
        {
            // Closes the gate for 0.25 s; calls in that window are dropped, not queued.
            CanUpdate = false;
            Invoke("UpdateCanSetAnimal", 0.25f);

            for (int i = 0; i < m_Animals.Length; ++i)
            {
                // Only the model at the animal's index stays active.
                m_Animals[i].SetActive(i == (int)_ani);
            }
        }
    }

}
