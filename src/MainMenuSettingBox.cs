/*
 * A settings box whose close and OK buttons both just remove it from the viewport manager.
 */
using UnityEngine;

public class MainMenuSettingBox : UIViewportItem
{	
	void Start ()
    {
	
	}
    public void OnBoxClose()
    {
        UIViewportManager.Instance.DestroyChildViewport(this);
    }
    public void OnBoxOK()
    {
        UIViewportManager.Instance.DestroyChildViewport(this);
    }
}
