using UnityEngine;

public class UIButtonURL : MonoBehaviour
{
	public string m_URL="http://www.baidu.com";
	
	void Start ()
	{
		UIButton btn = gameObject.GetComponent<UIButton>();
		if (btn!=null)
			btn.onClick.Add(new EventDelegate(OnButtonClick));
	}
	
	
	void OnButtonClick()
	{
		// A disabled component ignores clicks.
		if (!base.enabled)
			return;
		
		if (m_URL.Contains("://"))
			Application.OpenURL(System.Uri.EscapeUriString(m_URL));
		else
			Application.OpenURL(System.Uri.EscapeUriString("http://"+m_URL));
	}
}
