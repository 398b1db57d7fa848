/*
 * A donation dialog that sends gold from the player to the guild held in
 * MainMenuSocietyBox.SelfSociety. The +/- buttons move the amount in steps of 10000 between 10000
 * and the player's CanDown value, wrapping at each end, and the amount can also be typed. OnOK
 * checks the amount, the second password and the gold balance before sending. Any donation reply
 * shows the server's message and closes the box.
 */
using UnityEngine;
using Sfs2X.Entities.Data;
using Sfs2X.Core;
using Sfs2X.Requests;

public class SocietyDonationBox : UIViewportItem
{
    public UILabel m_LabelName;
    public UIInput m_InputGold;
    public UIInput m_InputPassword2;
    void Awake()
    {
        // Listens from Awake until OnDestroy, so the donation reply reaches this box while it
        // exists.
        SmartFoxConnection.AddEventListener(SFSEvent.EXTENSION_RESPONSE, OnExtensionResponse);
    }
    void OnDestroy()
    {
        SmartFoxConnection.RemoveEventListener(SFSEvent.EXTENSION_RESPONSE, OnExtensionResponse);
    }
    void Start()
    {
        m_LabelName.text = MainMenuSocietyBox.SelfSociety.GetUtfString("Name");
        ISFSObject _SelfData = SmartFoxConnection.Instance.SelfData;
        // CanDown is stored as a double and truncated here to whole gold.
        long _CanDown = (long)_SelfData.GetDouble("CanDown");

        // Starts at CanDown rounded down to a multiple of 10000, but never below 10000. For
        // example, 47321 gives 40000 and 5000 gives 10000.
        m_CurrGoldValue = (long)Mathf.Max(10000, _CanDown / 10000 * 10000);
        m_InputGold.value = m_CurrGoldValue.ToString();
    }
    public void OnBoxClose()
    {
        UIViewportManager.Instance.DestroyChildViewport(this);
    }
    /// <summary>
    /// The current amount, shared by the +/- buttons and overwritten by OnOK with the typed value.
    /// </summary>
    private long m_CurrGoldValue = 10000;
    public void OnAdd()
    {
        ISFSObject _SelfData = SmartFoxConnection.Instance.SelfData;
        long _CanDown = (long)_SelfData.GetDouble("CanDown");
        // Past CanDown the amount wraps back to 10000. For example, with CanDown at 35000, adding
        // 10000 to 30000 wraps to 10000.
        if (m_CurrGoldValue + 10000 <= _CanDown)
        {
            m_CurrGoldValue += 10000;
        }
        else
        {
            m_CurrGoldValue = 10000;
        }
        m_InputGold.value = m_CurrGoldValue.ToString();
    }
    public void OnMinus()
    {
        // At or below 10000 the amount wraps to the same top value Start computes.
        if (m_CurrGoldValue > 10000)
        {
            m_CurrGoldValue -= 10000;
        }
        else
        {
            ISFSObject _SelfData = SmartFoxConnection.Instance.SelfData;
            long _CanDown = (long)_SelfData.GetDouble("CanDown");
            m_CurrGoldValue = (long)Mathf.Max(10000, _CanDown / 10000 * 10000);
        }        
        m_InputGold.value = m_CurrGoldValue.ToString();
    }
    public void OnOK()
    {
        long _Value;
        // Non-numeric input is ignored without a message.
        if (long.TryParse(m_InputGold.value, out _Value) == false)
        {
            return;
        }
        else
        {
            m_CurrGoldValue = _Value;
        }
        if (m_CurrGoldValue < 10000)
        {
            UIViewportManager.Instance.MessageBox("捐款不能少于10000金币.", null);
            return;
        }
        if (m_InputPassword2.value.Length <= 2)
        {
            UIViewportManager.Instance.MessageBox("请输入正确的二级密码.", null);
            return;
        }
        // The typed amount is compared only with the player's gold; the CanDown cap applies only
        // to the +/- buttons.
        if (m_CurrGoldValue <= SmartFoxConnection.Instance.SelfData.GetDouble(ParamKey.USER_GOLD))
        {
            m_InputPassword2.value = m_InputPassword2.value.Trim();
            ISFSObject _SendObj = SFSObject.NewInstance();
            _SendObj.PutUtfString(ParamKey.USER_PASSWORD_2, m_InputPassword2.value);
            _SendObj.PutUtfString("Name", MainMenuSocietyBox.SelfSociety.GetUtfString("Name"));
            _SendObj.PutLong("Value", m_CurrGoldValue);
            SendToGlobal(RequestCode.SOCIETY_DONATION, _SendObj);
            m_InputPassword2.value = "请输入二级密码...";
        }
        else
        {
            UIViewportManager.Instance.MessageBox("金币不足，请及时充值.", null);
        }
    }
    protected override void OnExtensionResponse(BaseEvent evt)
    {
        string _Cmd = (string)evt.Params[ParamKey.COMMAND];
        if (_Cmd == RequestCode.SOCIETY_DONATION)
        {
            ISFSObject objOut = (ISFSObject)evt.Params[ParamKey.PARAMS];
            // Success and failure are handled alike: the message shows and the box closes.
            UIViewportManager.Instance.MessageBox(objOut.GetUtfString(ParamKey.MESSAGE), null);
            OnBoxClose();
        }
    }
}
