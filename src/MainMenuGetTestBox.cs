/*
 * A dialog that asks the server's global extension for a fixed grant of 30000 gold. When the
 * server answers that command, the dialog shows the server's message and then closes itself.
 */
using UnityEngine;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;

public class MainMenuGetTestBox : UIViewportItem
{
    void Start()
    {

    }
    public void OnBoxClose()
    {
        UIViewportManager.Instance.DestroyChildViewport(this);
    }
    public void OnOK()
    {
        ISFSObject _Msg = new SFSObject();
        _Msg.PutInt("Gold", 30000);
        SendToGlobal(RequestCode.USER_EXPERIENCE_GOLD, _Msg);
    }
    protected override void OnExtensionResponse(BaseEvent evt)
    {
        string _Cmd = (string)evt.Params[ParamKey.COMMAND];
        if (_Cmd == RequestCode.USER_EXPERIENCE_GOLD)
        {
            ISFSObject _RecvObj = (ISFSObject)evt.Params[ParamKey.PARAMS];
            // Any reply to this command closes the box, whether it succeeded or failed. The
            // message text always comes from the server.
            UIViewportManager.Instance.MessageBox(_RecvObj.GetUtfString(ParamKey.MESSAGE), null);
            OnBoxClose();
        }
    }
}
