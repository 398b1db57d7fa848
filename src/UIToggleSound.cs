/*
 * Sets the global audio mute flag whenever the required UIToggle changes. Checked means muted.
 */
using UnityEngine;

[RequireComponent(typeof(UIToggle))]
public class UIToggleSound : MonoBehaviour
{
	void Awake()
	{
		UIToggle ut=GetComponent<UIToggle>();

		EventDelegate.Add(ut.onChange,new EventDelegate.Callback(OnChange));
	}
	
	void OnChange()
	{
		UIToggle ut=GetComponent<UIToggle>();
		GameAudioManager.IsMute=ut.value;
	}	
}
