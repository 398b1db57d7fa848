// Replacement of NGUI: the controls src uses (UIButton, UIToggle, UIInput, UISlider, UITextList).
// They react to UICamera's OnHover/OnPress/OnClick/OnSelect and describe themselves for `show`.
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Runs onClick when clicked while enabled; shows the sprite of its state on the target's UISprite.
/// </summary>
public class UIButton : MonoBehaviour, IDescribable
{
	public enum State
	{
		Normal,
		Hover,
		Pressed,
		Disabled,
	}

	/// <summary>
	/// Object whose UISprite shows the state sprites; this object when empty.
	/// </summary>
	public GameObject tweenTarget;

	public List<EventDelegate> onClick = new List<EventDelegate>();

	[SerializeField] string mNormalSprite;
	[SerializeField] string mHoverSprite;
	[SerializeField] string mPressedSprite;
	[SerializeField] string mDisabledSprite;

	State mState = State.Normal;

	public string normalSprite { get { return mNormalSprite; } set { mNormalSprite = value; if (mState == State.Normal) SetSprite(value); } }
	public string hoverSprite { get { return mHoverSprite; } set { mHoverSprite = value; if (mState == State.Hover) SetState(mState); } }
	public string pressedSprite { get { return mPressedSprite; } set { mPressedSprite = value; if (mState == State.Pressed) SetState(mState); } }
	public string disabledSprite { get { return mDisabledSprite; } set { mDisabledSprite = value; if (mState == State.Disabled) SetState(mState); } }

	/// <summary>
	/// Enabled while this component and the object's collider are enabled; setting it switches the collider.
	/// </summary>
	public bool isEnabled
	{
		get
		{
			Collider c = GetComponent<Collider>();
			return enabled && c != null && c.enabled;
		}
		set
		{
			if (isEnabled == value) return;
			Collider c = GetComponent<Collider>();
			if (c != null) c.enabled = value;
			else enabled = value;
			SetState(value ? (UICamera.IsHighlighted(gameObject) ? State.Hover : State.Normal) : State.Disabled);
		}
	}

	void OnEnable ()
	{
		// Without a normal sprite, the one the target shows is the normal one.
		UISprite sprite = TargetSprite();
		if (string.IsNullOrEmpty(mNormalSprite) && sprite != null) mNormalSprite = sprite.spriteName;
		SetState(isEnabled ? (UICamera.IsHighlighted(gameObject) ? State.Hover : State.Normal) : State.Disabled);
	}

	void OnHover (bool isOver) { if (isEnabled) SetState(isOver ? State.Hover : State.Normal); }

	void OnPress (bool pressed)
	{
		if (isEnabled) SetState(pressed ? State.Pressed : (UICamera.IsHighlighted(gameObject) ? State.Hover : State.Normal));
	}

	void OnClick ()
	{
		if (isEnabled) EventDelegate.Execute(onClick);
	}

	void SetState (State state)
	{
		mState = state;
		string sp = null;
		if (state == State.Hover) sp = mHoverSprite;
		else if (state == State.Pressed) sp = mPressedSprite;
		else if (state == State.Disabled) sp = mDisabledSprite;
		SetSprite(string.IsNullOrEmpty(sp) ? mNormalSprite : sp);
	}

	void SetSprite (string sp)
	{
		UISprite sprite = TargetSprite();
		if (sprite != null && !string.IsNullOrEmpty(sp)) sprite.spriteName = sp;
	}

	UISprite TargetSprite ()
	{
		return (tweenTarget != null ? tweenTarget : gameObject).GetComponent<UISprite>();
	}

	public string Describe () { return isEnabled ? "enabled" : "disabled"; }
}

/// <summary>
/// A check box; toggles of the same non-zero group are radio buttons. onChange runs on every change
/// after Start; until then the value is startsActive.
/// </summary>
public class UIToggle : MonoBehaviour, IDescribable
{
	static List<UIToggle> mList = new List<UIToggle>();

	public int group = 0;

	/// <summary>
	/// Widget shown while the toggle is on (the check mark).
	/// </summary>
	public UIWidget activeSprite;

	public bool startsActive = false;

	public List<EventDelegate> onChange = new List<EventDelegate>();

	bool mStarted = false;
	bool mIsActive = false;

	public bool value
	{
		get { return mStarted ? mIsActive : startsActive; }
		set
		{
			if (!mStarted) startsActive = value;
			else if (mIsActive != value) Set(value, true);
			ShowActive();
		}
	}

	void OnEnable () { mList.Add(this); }
	void OnDisable () { mList.Remove(this); }

	void Start ()
	{
		mStarted = true;
		Set(startsActive, false);
	}

	void Set (bool state, bool notify)
	{
		mIsActive = state;
		ShowActive();
		if (state && group != 0)
		{
			foreach (UIToggle t in mList.ToArray())
			{
				if (t != this && t.group == group) t.value = false;
			}
		}
		if (notify) EventDelegate.Execute(onChange);
	}

	void ShowActive ()
	{
		if (activeSprite != null) activeSprite.alpha = value ? 1f : 0f;
	}

	void OnClick ()
	{
		// A radio button that is on stays on.
		if (!enabled || (group != 0 && value)) return;
		value = !value;
	}

	public string Describe () { return value ? "on" : "off"; }
}

/// <summary>
/// A text field: while selected it takes the text typed on the console. Its label shows the value.
/// </summary>
public class UIInput : MonoBehaviour, IDescribable
{
	public UILabel label;

	[SerializeField] string mValue = "";

	public string value
	{
		get { return mValue; }
		set
		{
			mValue = value ?? "";
			if (label != null) label.text = mValue;
		}
	}

	void Update ()
	{
		if (Input.typedText != null && UICamera.selectedObject == gameObject) value = Input.typedText;
	}

	public string Describe () { return "input=\"" + mValue.Replace("\n", "\\n") + "\""; }
}

public class UISlider : MonoBehaviour, IDescribable
{
	[SerializeField] float mValue;

	public float value { get { return mValue; } set { mValue = Mathf.Clamp01(value); } }

	public string Describe () { return "value=" + mValue.ToString("0.##", CultureInfo.InvariantCulture); }
}

/// <summary>
/// Keeps the last paragraphs added and shows them, one a line, on its label.
/// </summary>
public class UITextList : MonoBehaviour
{
	public UILabel textLabel;
	public int paragraphHistory = 50;

	List<string> mParagraphs = new List<string>();

	public void Add (string text)
	{
		mParagraphs.Add(text);
		if (mParagraphs.Count > paragraphHistory) mParagraphs.RemoveAt(0);
		textLabel.text = string.Join("\n", mParagraphs);
	}
}
