using UnityEngine;

public class UIButtonWebsiteSelf : MonoBehaviour
{
	void Start()
	{
		UIButton btn = gameObject.GetComponent<UIButton>();
		if (btn!=null)
			btn.onClick.Add(new EventDelegate(OnButtonClick));
	}
	
	void OnButtonClick()
	{
		if (!base.enabled)
			return;
		
		string url=SmartFoxConnection.Instance.SystemInfo.GetUtfString("Website");
		
		if (url.Contains("://"))
			Application.OpenURL(System.Uri.EscapeUriString(url));
		else
			Application.OpenURL(System.Uri.EscapeUriString("http://"+url));
	}
}
