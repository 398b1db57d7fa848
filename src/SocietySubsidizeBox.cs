/*
 * Lets the captain grant guild gold to one member, chosen by the member row passed to SetData. The
 * amount starts at 10000 and moves in steps of 10000 with OnAdd and OnMinus, or can be typed; OnOK
 * checks it against the guild's gold in MainMenuSocietyBox.SelfSociety and sends it with the typed
 * second-level password. The box closes on any reply.
 */
using UnityEngine;
using Sfs2X;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;
using Sfs2X.Core;

public class SocietySubsidizeBox : UIViewportItem
{
	public UILabel  m_LabelName;
	public UIInput  m_InputGold;
	public UIInput	m_InputPassword2;

	private long	m_user_id;
	/// <summary>
	/// Stepped amount, kept at 10000 or more by OnMinus and at most the guild gold by OnAdd.
	/// </summary>
	private long	m_CurrGoldValue = 10000;
	private string	m_user_account = "account";
	
	#region MonoBehaviour
	protected	void	Start()	{
	}
	#endregion	
	
	public void SetData(ISFSObject _data)
	{
		m_user_id = _data.GetLong(ParamKey.USER_DB_ID);
		m_user_account = _data.GetUtfString(ParamKey.USER_ACCOUNT);
		m_LabelName.text = _data.GetUtfString(ParamKey.USER_NICKNAME);
		m_InputGold.value = m_CurrGoldValue.ToString();
	}

	public void OnBoxClose()
	{
		UIViewportManager.Instance.DestroyChildViewport(this);
	}

	public void OnAdd()
	{
		// With 25000 gold, 10000 steps to 20000, and a further add leaves it at 20000 because
		// 30000 would exceed the gold.
		if (m_CurrGoldValue + 10000 <= MainMenuSocietyBox.SelfSociety.GetLong("Gold"))
		{
			m_CurrGoldValue += 10000;
		}
		m_InputGold.value = m_CurrGoldValue.ToString();
	}
	public void OnMinus()
	{
		if (m_CurrGoldValue > 10000)
		{
			m_CurrGoldValue -= 10000;
		}
		m_InputGold.value = m_CurrGoldValue.ToString();
	}
	public void OnOK()
	{
		long  temp = 0;
		// A typed amount replaces the stepped value. Non-numeric text or an amount below 1 leaves
		// it unchanged and sends nothing.
		if (long.TryParse(m_InputGold.value, out temp) == false || temp <= 0)
			return;
		m_CurrGoldValue = temp;
		
		// A typed amount above the guild gold shows a message and sends nothing.
		if (m_CurrGoldValue <= MainMenuSocietyBox.SelfSociety.GetLong("Gold"))
		{
			//请求会长二级密码

			m_InputPassword2.value = m_InputPassword2.value.Trim();

			ISFSObject  data = SFSObject.NewInstance();
			data.PutUtfString(ParamKey.USER_PASSWORD_2, m_InputPassword2.value);
			
			data.PutUtfString("Name", MainMenuSocietyBox.SelfSociety.GetUtfString("Name"));
			data.PutLong("Value", m_CurrGoldValue);
			data.PutLong("UserID", m_user_id);
			data.PutUtfString("UserAccount", m_user_account);
			data.PutUtfString("UserName", m_LabelName.text);
			SendToGlobal(RequestCode.SOCIETY_SUBSIDIZE, data);

			// The field is reset to the prompt text after each send, so the password is not left
			// in it.
			m_InputPassword2.value = "请输入二级密码...";
		}
		else
		{
			UIViewportManager.Instance.MessageBox("公会资金不足，请充值!");
		}
	}
	
	protected override void OnExtensionResponse(BaseEvent evt)
	{
		string cmd = (string)evt.Params[ParamKey.COMMAND];
		if (cmd == RequestCode.SOCIETY_SUBSIDIZE)
		{
			ISFSObject  outData = (ISFSObject)evt.Params[ParamKey.PARAMS];
			UIViewportManager.Instance.MessageBox(outData.GetUtfString(ParamKey.MESSAGE));
			OnBoxClose();
		}
	}    
}
