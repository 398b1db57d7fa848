/*
 * Asks for a referrer account and sends it as a guild join request, closing itself only when the
 * server reports success and staying open otherwise.
 */
using UnityEngine;
using Sfs2X;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;
using Sfs2X.Core;

public class SocietyJoinBox : UIViewportItem
{
    public	UIInput  m_InputAccount;
    public  UIButton m_ButtonJoin;

	#region MonoBehaviour
	protected	void	Start()	{
	}
	#endregion	
	
	public void OnJoin()
	{
		// Removes every newline, space, tab and carriage return anywhere in the text, not just at
		// the ends, and writes the result back into the field; for example " ab c" becomes "abc".
		m_InputAccount.value = m_InputAccount.value
			.Replace("\n", string.Empty).Replace(" ", string.Empty)
			.Replace("\t", string.Empty).Replace("\r", string.Empty);
		if (m_InputAccount.value.Length < 2)
		{
			UIViewportManager.Instance.MessageBox(string.Format("推荐人帐号长度输入有误."));
			return;
		}
		
        // Stays disabled until the join reply comes back; after a failed join the box stays open
        // with the button enabled again.
        m_ButtonJoin.isEnabled = false;
		
		ISFSObject  sendData = SFSObject.NewInstance();
		sendData.PutUtfString("Referrer", m_InputAccount.value);
		SendToGlobal(RequestCode.SOCIETY_JOIN, sendData);
	}
	public void OnBoxClose()
	{
		UIViewportManager.Instance.DestroyChildViewport(this);
	}

    protected override void OnExtensionResponse(BaseEvent evt)
    {
        string cmd = (string)evt.Params[ParamKey.COMMAND];
        if (cmd == RequestCode.SOCIETY_JOIN)
        {
            m_ButtonJoin.isEnabled = true;

            ISFSObject outData = (ISFSObject)evt.Params[ParamKey.PARAMS];
            UIViewportManager.Instance.MessageBox(outData.GetUtfString(ParamKey.MESSAGE));
			if (outData.GetBool(ParamKey.SUCCESS))
			{
				OnBoxClose();
			}
        }
    }    
}
