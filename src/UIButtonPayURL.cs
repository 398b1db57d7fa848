/*
 * On a click of the attached UIButton, opens the server-supplied PayInfo.PayURL with the player's
 * account appended as the q query parameter.
 */
using UnityEngine;

public class UIButtonPayURL : MonoBehaviour
{
	void Start ()
	{
		UIButton btn = gameObject.GetComponent<UIButton>();
		if (btn!=null)
			btn.onClick.Add(new EventDelegate(OnButtonClick));
	}
	
	void OnButtonClick()
	{
		if (!base.enabled)
			return;
		
		string account=SmartFoxConnection.Instance.SelfData.GetUtfString(ParamKey.USER_ACCOUNT);
		
		string url=SmartFoxConnection.Instance.SystemInfo.GetSFSObject("PayInfo").GetUtfString("PayURL");
		
		if (url.Contains("http://"))
			Application.OpenURL(System.Uri.EscapeUriString(url+"?q="+account));
		else
			Application.OpenURL(System.Uri.EscapeUriString("http://"+url+"?q="+account));
	}
}
