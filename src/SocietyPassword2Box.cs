/*
 * Changes the player's second-level password from three fields: old password, new password and its
 * confirmation, in that array order. OnChangePassword cleans and checks the fields locally before
 * any request is sent. The box closes only after a successful reply and stays open after a failure
 * so the input can be corrected.
 */
using UnityEngine;
using Sfs2X;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;
using Sfs2X.Core;

public class SocietyPassword2Box : UIViewportItem
{
	public	UIInput[]  m_InputPassword;

	#region MonoBehaviour
	protected	void	Start()	{
	}
	#endregion	
	
	public void OnBoxClose()
	{
		UIViewportManager.Instance.DestroyChildViewport(this);
	}

	public void OnChangePassword()
	{
		// Every space, tab, newline and carriage return is removed anywhere in each field and
		// written back, so the length checks and comparison below see the cleaned text.
		m_InputPassword[0].value = m_InputPassword[0].value
			.Replace("\n", string.Empty).Replace(" ", string.Empty)
			.Replace("\t", string.Empty).Replace("\r", string.Empty);
		m_InputPassword[1].value = m_InputPassword[1].value
			.Replace("\n", string.Empty).Replace(" ", string.Empty)
			.Replace("\t", string.Empty).Replace("\r", string.Empty);
		m_InputPassword[2].value = m_InputPassword[2].value
			.Replace("\n", string.Empty).Replace(" ", string.Empty)
			.Replace("\t", string.Empty).Replace("\r", string.Empty);
		// Checked in order, stopping at the first failure: old at least 6 characters, new at least
		// 6, then new equal to confirmation; for example old "abc 12345" cleans to "abc12345" and
		// passes.
		if (m_InputPassword[0].value.Length < 6)
		{
			UIViewportManager.Instance.MessageBox(string.Format("旧密码长度有误，至少需要6位密码。"));
			return;
		}
		if (m_InputPassword[1].value.Length < 6)
		{
			UIViewportManager.Instance.MessageBox(string.Format("新密码长度有误，至少需要6位密码。"));
			return;
		}
		if (m_InputPassword[1].value != m_InputPassword[2].value)
		{
			UIViewportManager.Instance.MessageBox(string.Format("两次新密码不一致，请重新输入新密码。"));
			return;
		}
		
		ISFSObject  data = SFSObject.NewInstance();
		data.PutUtfString("PasswordOld", m_InputPassword[0].value.Trim());
		data.PutUtfString("PasswordNew", m_InputPassword[1].value.Trim());
		SendToGlobal(RequestCode.USER_PASSWROD_2_CHANGE, data);
	}

	protected override void OnExtensionResponse(BaseEvent evt)
	{
		string cmd = (string)evt.Params[ParamKey.COMMAND];
		if (cmd == RequestCode.USER_PASSWROD_2_CHANGE)
		{
			ISFSObject  outData = (ISFSObject)evt.Params[ParamKey.PARAMS];
			if (outData.GetBool(ParamKey.SUCCESS))
			{
				UIViewportManager.Instance.MessageBox(outData.GetUtfString(ParamKey.MESSAGE));
				OnBoxClose();
			}
			else
			{
				UIViewportManager.Instance.MessageBox(outData.GetUtfString(ParamKey.MESSAGE));
			}
		}
	}    
}
