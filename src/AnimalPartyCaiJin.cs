/*
 * Shows a score read from the room variable AnimalPartyCode.CAI_JIN, plus a head score and texture
 * picked by room name, driven by SmartFox extension responses. The handler is registered in Awake
 * and removed in OnDestroy. The main score refreshes on SYNC and again at each WAITING state
 * change, while the head changes only on SYNC. A light blinks and the click object bobs for the
 * object's lifetime.
 */
using UnityEngine;

using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Entities.Variables;
using Sfs2X.Requests;
using Sfs2X.Core;
using Sfs2X.Util;

public class AnimalPartyCaiJin : MonoBehaviour
{
    public UIScoreObject m_MainScore;
    public GameObject m_MainLight;
    public UIToggle[] m_ToggleArray;

    public UIScoreObject m_HeadScore;
    public UITexture m_TextureHead;

    public Texture2D[] m_HeadArray;

    public GameObject m_ClickObject;

    void Awake()
    {
        // OnDestroy removes this handler; otherwise the connection would keep calling into a
        // destroyed component.
        SmartFoxConnection.AddEventListener(SFSEvent.EXTENSION_RESPONSE, OnExtensionResponse);
    }

    void OnDestroy()
    {
        SmartFoxConnection.RemoveEventListener(SFSEvent.EXTENSION_RESPONSE, OnExtensionResponse);
    }

    void Start()
    {
        // The toggle array needs at least three entries.
        m_ToggleArray[0].value = true;
        m_ToggleArray[1].value = true;
        m_ToggleArray[2].value = false;

        // 88888 shows until the first SYNC or WAITING response replaces it.
        m_MainScore.Score = 88888;

        // Flips the light every 0.35 s, so it alternates 0.35 s on and 0.35 s off.
        InvokeRepeating("LightClose", 0.1f, 0.35f);

        TweenPosition tp = TweenPosition.Begin(m_ClickObject, 0.25f, Vector3.up * 5);
        tp.style = UITweener.Style.PingPong;
        tp.method = UITweener.Method.EaseInOut;
    }

    public void OnExtensionResponse(BaseEvent evt)
    {
        string cmd = (string)evt.Params[ParamKey.COMMAND];
        ISFSObject res_obj = (ISFSObject)evt.Params[ParamKey.PARAMS];

        if (cmd == RequestCode.ANIMAL_PARTY_SYNC)
        {
            // The room's double value is truncated, so 1234.9 shows as 1234.
            long caiJin = (long)SmartFoxConnection.Instance.GetLastJoinRoom().GetVariable(AnimalPartyCode.CAI_JIN).GetDoubleValue();

            m_MainScore.Score = caiJin;
            
            string roomName = SmartFoxConnection.Instance.GetLastJoinRoom().Name;
            // Room names are tested in order. A name with none of the three markers gets head
            // index 0 and Win_100K, so m_HeadArray needs four textures.
            if (roomName.Contains("初级房"))
            {
                m_HeadScore.Score = AnimalPartyCode.Win_200K;
                m_TextureHead.mainTexture = m_HeadArray[1];
            }
            else if (roomName.Contains("中级房"))
            {
                m_HeadScore.Score = AnimalPartyCode.Win_500K;
                m_TextureHead.mainTexture = m_HeadArray[2];
            }
            else if (roomName.Contains("高级房"))
            {
                m_HeadScore.Score = AnimalPartyCode.Win_1000K;
                m_TextureHead.mainTexture = m_HeadArray[3];
            }
            else
            {
                m_HeadScore.Score = AnimalPartyCode.Win_100K;
                m_TextureHead.mainTexture = m_HeadArray[0];
            }

            // Resizes the widget to the new texture's native size.
            m_TextureHead.MakePixelPerfect();
        }

        if (cmd == RequestCode.GAME_STATE_CHANGE)
        {
            string state = res_obj.GetUtfString(ParamKey.GAME_STATE);
            if (state == AnimalPartyCode.STATE_WAITING)
            {
                long caiJin = (long)SmartFoxConnection.Instance.GetLastJoinRoom().GetVariable(AnimalPartyCode.CAI_JIN).GetDoubleValue();

                m_MainScore.Score = caiJin;
            }
        }
    }

    void LightClose()
    {
        m_MainLight.SetActive(!m_MainLight.activeSelf);
    }

}
