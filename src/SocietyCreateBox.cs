/*
 * A guild creation dialog. It checks the name length, disables the create button and sends the
 * name to the global extension. A success reply shows the server's message and closes the box; a
 * failure reply shows the message only.
 */
using UnityEngine;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;
using Sfs2X.Core;

public class SocietyCreateBox : UIViewportItem
{
    public UIInput m_InputName;
    public UIButton m_ButtonCreate;
    void Awake()
    {
        // Listens from Awake until OnDestroy, so responses reach this box for its whole lifetime.
        SmartFoxConnection.AddEventListener(SFSEvent.EXTENSION_RESPONSE, OnExtensionResponse);
    }
    void OnDestroy()
    {
        SmartFoxConnection.RemoveEventListener(SFSEvent.EXTENSION_RESPONSE, OnExtensionResponse);
    }
    void Start()
    {

    }
    public void OnBoxClose()
    {
        UIViewportManager.Instance.DestroyChildViewport(this);
    }
    public void OnCreate()
    {
        // Length counts every character including spaces, so "ab c" passes with 4.
        if (m_InputName.value.Length < 4)
        {
            UIViewportManager.Instance.MessageBox("公会名称不得少于4个字符.", null);
            return;
        }
        // Disabled once the request is sent; nothing in this box enables it again.
        m_ButtonCreate.isEnabled = false;
        ISFSObject _SendObj = SFSObject.NewInstance();
        _SendObj.PutUtfString("Name", m_InputName.value);
        SendToGlobal(RequestCode.SOCIETY_CREATE, _SendObj);
    }
    protected override void OnExtensionResponse(BaseEvent evt)
    {
        string _Cmd = (string)evt.Params[ParamKey.COMMAND];
        if (_Cmd == RequestCode.SOCIETY_CREATE)
        {
            ISFSObject objOut = (ISFSObject)evt.Params[ParamKey.PARAMS];
            if (objOut.GetBool(ParamKey.SUCCESS) == true)
            {
                UIViewportManager.Instance.MessageBox(objOut.GetUtfString(ParamKey.MESSAGE), null);
                OnBoxClose();
            }
            else
            {
                UIViewportManager.Instance.MessageBox(objOut.GetUtfString(ParamKey.MESSAGE), null);
            }
        }
    }
}
