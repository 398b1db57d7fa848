// Replacement of NGUI: UICamera, turns the player's pointer and mouse buttons into OnHover, OnPress,
// OnClick and OnSelect messages on the object under the pointer (only one with an enabled collider).
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public enum ControlScheme
	{
		Mouse,
		Controller,
	}

	static public ControlScheme currentScheme = ControlScheme.Mouse;

	/// <summary>
	/// The object under the pointer that takes events.
	/// </summary>
	static public GameObject hoveredObject;

	static GameObject mSelected;
	static GameObject mPressed;
	static int mPressedButton = -1;
	static List<UICamera> mList = new List<UICamera>();

	/// <summary>
	/// The object last pressed; changing it sends OnSelect(false) to the old one and OnSelect(true) to the new one.
	/// </summary>
	static public GameObject selectedObject
	{
		get { return mSelected; }
		set
		{
			if (mSelected == value) return;
			GameObject old = mSelected;
			mSelected = value;
			if (old != null) Notify(old, "OnSelect", false);
			if (mSelected != null && mSelected == value) Notify(mSelected, "OnSelect", true);
		}
	}

	static public bool IsHighlighted (GameObject go)
	{
		return go != null && hoveredObject == go;
	}

	static void Notify (GameObject go, string msg, object arg)
	{
		go.SendMessage(msg, arg, SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// NGUI's raycast only hits an active object with an enabled collider.
	/// </summary>
	static bool TakesEvents (GameObject go)
	{
		if (go == null || !go.activeInHierarchy) return false;
		Collider c = go.GetComponent<Collider>();
		return c != null && c.enabled;
	}

	void OnEnable ()
	{
		// The first camera of a new run forgets a press that no release will end.
		if (mList.Count == 0)
		{
			mPressed = null;
			mPressedButton = -1;
		}
		mList.Add(this);
	}

	void OnDisable () { mList.Remove(this); }

	void Update ()
	{
		// Several cameras may carry a UICamera: only the first one sends the events.
		if (mList.Count == 0 || mList[0] != this) return;

		GameObject over = Input.pointerObject;
		if (!TakesEvents(over)) over = null;

		if (hoveredObject != over)
		{
			GameObject old = hoveredObject;
			hoveredObject = over;
			if (old != null) Notify(old, "OnHover", false);
			if (over != null && hoveredObject == over) Notify(over, "OnHover", true);
		}

		for (int button = 0; button < 2; ++button)
		{
			if (Input.GetMouseButtonDown(button) && mPressedButton < 0)
			{
				mPressed = over;
				mPressedButton = button;
				selectedObject = over;
				if (over != null) Notify(over, "OnPress", true);
			}
			else if (Input.GetMouseButtonUp(button) && mPressedButton == button)
			{
				GameObject pressed = mPressed;
				mPressed = null;
				mPressedButton = -1;
				if (pressed != null)
				{
					Notify(pressed, "OnPress", false);
					if (pressed == over && TakesEvents(pressed)) Notify(pressed, "OnClick", null);
				}
			}
		}
	}
}
