/*
 * Gold panel. It opens the pay page for the current account, and it opens either the society box
 * or the society-join box depending on the player's society field.
 */
using UnityEngine;

using Sfs2X.Entities.Data;

public class MainMenuGetGoldBox : UIViewportItem {

	public GameObject m_SocietyBox;
	public GameObject  m_SocietyJoinBox;

	// Use this for initialization
	void Start () {

	}

	public void OnButtonBack(){

		UIViewportManager.Instance.DestroyChildViewport(this);

	}

	public void OnPayButton(){
	
		          string  userName=SmartFoxConnection.Instance.SelfData.GetUtfString(ParamKey.USER_ACCOUNT);
		
		         string payurl=SmartFoxConnection.Instance.SystemInfo.GetSFSObject("PayInfo").GetUtfString("PayURL");
		         if(payurl.Contains("http://")){
			              Application.OpenURL(System.Uri.EscapeUriString(payurl+"?q="+userName));
		         }else{
		              Application.OpenURL(System.Uri.EscapeUriString("http://"+payurl+"?q="+userName));
		         }
		
	}

	public void OnSocietyButton(){

		string society=SmartFoxConnection.Instance.SelfData.GetUtfString(ParamKey.USER_SOCIETY);

		// The literal "无" marks a player with no society and opens the join box.
		if(society=="无"){
		UIViewportManager.Instance.CreateChildViewport<SocietyJoinBox>(m_SocietyJoinBox);
		}
		else{
		    UIViewportManager.Instance.CreateChildViewport<MainMenuSocietyBox>(m_SocietyBox);
		
		}


	}

}
