/*
 * Shows the local player's name, head, level and gold, read from the connection's own user data.
 * It refreshes when the player joins a room of the game's group, and also 0.25 s after sync or the
 * bet state. GoldCount keeps the number and its label in step, and the result panel adds winnings
 * through it.
 */
using UnityEngine;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Entities.Variables;

public class AnimalPartyPlayerInfo : NetworkListener
{
    public UITexture m_SprHead;

    public UILabel m_LabelTitle2;

    public UILabel m_LabelName;

    public UILabel m_LabelLevel;

    public UILabel m_LabelGold;

    long m_GoldCount = 0;
    public long GoldCount
    {
        get { return m_GoldCount; }
        // Every assignment rewrites the label, so changes made by other classes show at once.
        set { m_GoldCount = value; m_LabelGold.text = string.Format("{0}", m_GoldCount); }
    }


    void Start()
    {

    }

    public void OnChat()
    {
        UIViewportManager.Instance.MessageBox("权限不足，不能发言。");
    }

    protected override void OnJoinRoom(BaseEvent evt)
    {
        Room _NowJoinRoom = evt.Params[ParamKey.ROOM_OBJ] as Room;
        // Rooms outside this game's group are ignored.
        if (_NowJoinRoom.GroupId == AnimalPartyCode.GROUP_NAME)
        {
            UpdatePlayerInfo();
        }
    }


    protected override void OnExtensionResponse(BaseEvent evt)
    {
        string cmd = (string)evt.Params[ParamKey.COMMAND];
        ISFSObject param = (ISFSObject)evt.Params[ParamKey.PARAMS];

        if (cmd == RequestCode.ANIMAL_PARTY_SYNC)
        {
            Invoke("UpdatePlayerInfo",0.25f);
        }

        if (cmd == RequestCode.GAME_STATE_CHANGE)
        {
            string state = param.GetUtfString(ParamKey.GAME_STATE);

            if (state == AnimalPartyCode.STATE_BET)
            {
                Invoke("UpdatePlayerInfo", 0.25f);   
            }
        }
    }

    public void OnUserDataUpdate(BaseEvent evt)
    {
        foreach (object _key in evt.Params.Keys)
        {
            Debug.Log("用户信息更新：" + _key.ToString() + "=" + evt.Params[_key.ToString()].ToString());
        }
    }

    void UpdatePlayerInfo()
    {
        ISFSObject info = SmartFoxConnection.Instance.SelfData;
        m_LabelName.text = string.Format("{0}", info.GetUtfString(ParamKey.USER_NICKNAME));


        // Without a sex value, the head texture is left as it was.
        if (info.ContainsKey(ParamKey.USER_SEX))
        {
            string sex = info.GetUtfString(ParamKey.USER_SEX);
            GameHeadManager.Instance.SetHead(m_SprHead, sex);
        }
        long exp = info.GetLong(ParamKey.USER_EXPERIENCE);
        int level = GameLevelOperation.Instance.GetLevel(exp);
        m_LabelLevel.text = string.Format("{0}", level);

        UserVariable type_v = SmartFoxConnection.Instance.GetLastJoinRoom().GetVariable(AnimalPartyCode.IS_USER_GOLD);
        // A room variable of zero or less shows the test-gold title and balance, and any higher
        // value shows the real gold.
        if (type_v.GetIntValue() <= 0)
        {
            m_LabelTitle2.text = "体验币";
            // Gold is read as a double and cast to long, which drops the fraction, so 12.9 becomes
            // 12.
            GoldCount = (long)info.GetDouble(ParamKey.USER_GOLD_TEST);
        }
        else
        {
            m_LabelTitle2.text = "金  币";
            GoldCount = (long)info.GetDouble(ParamKey.USER_GOLD);
        }
    }
}
