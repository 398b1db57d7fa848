/*
 * Edits the player's own QQ number. Start fills the nickname and current QQ from
 * SmartFoxConnection.Instance.SelfData, and OnUpdateOK sends the new value as a user variable
 * update. The box subscribes to extension responses itself for its lifetime and closes after any
 * reply to that command, showing the server's message.
 */
using UnityEngine;
using Sfs2X;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;
using Sfs2X.Core;

public class SocietyUpdateQQBox : UIViewportItem
{
    public  UILabel  m_LabelName;
	public	UIInput  m_InputQQ;

    #region MonoBehaviour
    void Awake()
    {
        SmartFoxConnection.AddEventListener(SFSEvent.EXTENSION_RESPONSE, OnExtensionResponse);
    }
    void OnDestroy()
    {
        SmartFoxConnection.RemoveEventListener(SFSEvent.EXTENSION_RESPONSE, OnExtensionResponse);
    }
	protected	void	Start()	{
        m_LabelName.text = SmartFoxConnection.Instance.SelfData.GetUtfString(ParamKey.USER_NICKNAME);
		m_InputQQ.value = SmartFoxConnection.Instance.SelfData.GetUtfString(ParamKey.USER_QQ);
	}
	#endregion	
	
	public void OnBoxClose()
	{
		UIViewportManager.Instance.DestroyChildViewport(this);
	}
	
	public void OnUpdateOK()
	{
        ISFSObject data = SFSObject.NewInstance();
        ISFSObject dataUser = SFSObject.NewInstance();
        // Sent as typed, with no trimming or length check.
        dataUser.PutUtfString(ParamKey.USER_QQ, m_InputQQ.value);
        // Only the QQ key goes inside the nested user data object stored under USER_DATA.
        data.PutSFSObject(ParamKey.USER_DATA, dataUser);
        SendToGlobal(RequestCode.USER_VARIABLE_UPDATE, data);
	}
	
	protected override void OnExtensionResponse(BaseEvent evt)
	{
		string cmd = (string)evt.Params[ParamKey.COMMAND];
		if (cmd == RequestCode.USER_VARIABLE_UPDATE)
		{
			ISFSObject  outData = (ISFSObject)evt.Params[ParamKey.PARAMS];
			UIViewportManager.Instance.MessageBox(outData.GetUtfString(ParamKey.MESSAGE));
			OnBoxClose();
		}
	}    

}
