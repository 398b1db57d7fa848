/*
 * A password change dialog with three inputs: the old password, the new password and a repeat of
 * the new one. OnChangePassword strips whitespace from all three, checks lengths and that the two
 * new entries match, then sends the old and new passwords to the global extension. A success reply
 * closes the box and shows the server's message; a failure reply only shows the message.
 */
using UnityEngine;
using Sfs2X.Entities.Data;
using Sfs2X.Core;
using Sfs2X.Requests;

public class MainMenuPasswordBox : UIViewportItem
{
    /// <summary>
    /// Needs at least three entries: index 0 is the old password, 1 the new password and 2 the
    /// confirmation.
    /// </summary>
    public UIInput[] m_InputPassword;
    void Start()
    {
        
    }
    public void OnBoxClose()
    {
        UIViewportManager.Instance.DestroyChildViewport(this);
    }
    public void OnChangePassword()
    {
        // Removes spaces, tabs and line breaks anywhere in the text, not just at the ends. The
        // result is written back into the inputs, so the user sees the stripped text.
        m_InputPassword[0].value = m_InputPassword[0].value.Replace("\n", string.Empty).Replace(" ", string.Empty).Replace("\t", string.Empty).Replace("\r", string.Empty);
        m_InputPassword[1].value = m_InputPassword[1].value.Replace("\n", string.Empty).Replace(" ", string.Empty).Replace("\t", string.Empty).Replace("\r", string.Empty);
        m_InputPassword[2].value = m_InputPassword[2].value.Replace("\n", string.Empty).Replace(" ", string.Empty).Replace("\t", string.Empty).Replace("\r", string.Empty);
        // Lengths are checked after stripping, so "ab cd e f" counts as 6 characters and passes.
        if (m_InputPassword[0].value.Length < 6)
        {
            UIViewportManager.Instance.MessageBox(string.Format("旧密码长度有误，至少需要6位密码。"), null);
            return;
        }
        if (m_InputPassword[1].value.Length < 6)
        {
            UIViewportManager.Instance.MessageBox(string.Format("新密码长度有误，至少需要6位密码。"), null);
            return;
        }
        if (m_InputPassword[1].value != m_InputPassword[2].value)
        {
            UIViewportManager.Instance.MessageBox(string.Format("两次新密码不一致，请重新输入新密码。"), null);
            return;
        }
        ISFSObject _Params = new SFSObject();
        _Params.PutUtfString("PasswordOld", m_InputPassword[0].value.Trim());
        _Params.PutUtfString("PasswordNew", m_InputPassword[1].value.Trim());

        SendToGlobal(RequestCode.USER_PASSWROD_CHANGE, _Params);
    }
    protected override void OnExtensionResponse(BaseEvent evt)
    {
        string cmd = (string)evt.Params[ParamKey.COMMAND];
        if (cmd == RequestCode.USER_PASSWROD_CHANGE)
        {
            ISFSObject objOut = (ISFSObject)evt.Params[ParamKey.PARAMS];
            if (objOut.GetBool(ParamKey.SUCCESS) == true)
            {
                // On success the box closes before the message box opens.
                OnBoxClose();
                UIViewportManager.Instance.MessageBox(objOut.GetUtfString(ParamKey.MESSAGE), null);
            }
            else
            {
                UIViewportManager.Instance.MessageBox(objOut.GetUtfString(ParamKey.MESSAGE), null);
            }
        }
    }

}
