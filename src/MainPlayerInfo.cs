/*
 * A player info panel that shows the nickname, both gold balances, a sex-based head icon, and
 * level and experience progress from SelfData. It refreshes at start when data is already loaded.
 * It also refreshes 0.25 s after a successful login or register reply, or after any other reply
 * that carries the self-data-change key.
 */
using UnityEngine;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Core;
using Sfs2X.Requests;

public class MainPlayerInfo : NetworkListener
{
    public UILabel m_LabelNickname;
    public UILabel m_LabelGold1;
    public UILabel m_LabelGold2;
    public UILabel m_LabelLevel;
    public UILabel m_LabelExp;
    public UISlider m_ProgressExp;
    public UISprite m_SpriteHead;
    void Start()
    {
        // A placeholder that stays in place when SelfData is empty.
        m_LabelNickname.text = "请登录";
        if (SmartFoxConnection.Instance.SelfData.Size() > 0)
        {
            UpdatePlayerInfo();
        }
    }
    protected override void OnExtensionResponse(BaseEvent evt)
    {
        string _Cmd = (string)evt.Params[ParamKey.COMMAND];
        if (_Cmd == RequestCode.GAME_CLIENT_LOGIN)
        {
            ISFSObject objOut = (ISFSObject)evt.Params[ParamKey.PARAMS];
            if (objOut.GetBool(ParamKey.SUCCESS) == true)
            {
                // Each trigger schedules its own refresh; Invoke does not merge calls, so two
                // replies close together refresh the panel twice.
                Invoke("UpdatePlayerInfo", 0.25f);
            }
        }
        else if (_Cmd == RequestCode.GAME_CLIENT_REGIEST)
        {
            ISFSObject objOut = (ISFSObject)evt.Params[ParamKey.PARAMS];
            if (objOut.GetBool(ParamKey.SUCCESS) == true)
            {
                Invoke("UpdatePlayerInfo", 0.25f);
            } 
        }
        else
        {
            // The cast expects every other command to carry a params object. The panel refreshes
            // only when that object contains the self-data-change key.
            ISFSObject objOut = (ISFSObject)evt.Params[ParamKey.PARAMS];
            if (objOut.ContainsKey(ParamKey.SELF_DATA_CHANGE) == true)
            {
                Invoke("UpdatePlayerInfo", 0.25f);
            }
        }
    }
    void UpdatePlayerInfo()
    {
        ISFSObject _SelfData = SmartFoxConnection.Instance.SelfData;
        m_LabelNickname.text = string.Format("{0}", _SelfData.GetUtfString(ParamKey.USER_NICKNAME));
        m_LabelGold1.text = string.Format("{0:F0}", _SelfData.GetDouble(ParamKey.USER_GOLD));
        m_LabelGold2.text = string.Format("{0:F0}", _SelfData.GetDouble(ParamKey.USER_GOLD_TEST));
        // The head icon changes only when a sex entry exists. Any value other than the male marker
        // picks the female sprite.
        if (_SelfData.ContainsKey(ParamKey.USER_SEX) == true)
        {
            string _SexString = _SelfData.GetUtfString(ParamKey.USER_SEX);
            if (_SexString == "男")
            {
                m_SpriteHead.spriteName = "头像-男";
            }
            else
            {
                m_SpriteHead.spriteName = "头像-女";
            }
            m_SpriteHead.MakePixelPerfect();
        }
        long _ExpStar = _SelfData.GetLong(ParamKey.USER_EXPERIENCE);
        int _ExpLevel = GameLevelOperation.Instance.GetLevel(_ExpStar);
        // The bar fraction is HaveExp over FullExp. For example, 250 of 1000 gives 0.25, and the
        // label below reads 250/1000.
        float _ExpValue = (float)GameLevelOperation.Instance.HaveExp(_ExpStar) / (float)GameLevelOperation.Instance.FullExp(_ExpLevel);

        m_LabelLevel.text = string.Format("{0}", _ExpLevel);
        m_LabelExp.text = string.Format("{0}/{1}", GameLevelOperation.Instance.HaveExp(_ExpStar), GameLevelOperation.Instance.FullExp(_ExpLevel));
        m_ProgressExp.value = _ExpValue;
    }

}
