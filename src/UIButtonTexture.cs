using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Attaching this script to a button will swap the texture of another widget on every state change.
/// </summary>

public class UIButtonTexture : MonoBehaviour
{
	/// <summary>
	/// Each state picks its own texture; a state without one shows the normal texture instead.
	/// </summary>
	public enum State
	{
		Normal,
		Hover,
		Pressed,
		Disabled,
	}
	/// <summary>
	/// Current button that sent the event. Always set, even for OnClick().
	/// </summary>

	static public UIButtonTexture current;

	[System.NonSerialized]
	protected bool mInitDone = false;

	[System.NonSerialized]
	protected State mState = State.Normal;

	public UITexture mSprite;
	public Texture2D mNormalSprite;
	public Texture2D mHoverSprite;
	public Texture2D mPressedSprite;
	public Texture2D mDisabledSprite;

	public bool dragHighlight = false;

	/// <summary>
	/// Whether the assigned texture will be made pixel-perfect whenever it is swapped.
	/// </summary>

	public bool pixelSnap = false;

	/// <summary>
	/// Event delegates triggered on click.
	/// </summary>

	public List<EventDelegate> onClick = new List<EventDelegate>();

	/// <summary>
	/// Convenience function that determines if the button should be enabled or not.
	/// </summary>

	public bool isEnabled
	{
		// Enabled means this component is enabled and an enabled 3D collider, or failing that 2D
		// collider, exists. No collider reads as disabled.
		get
		{
			if (!enabled) return false;

			Collider c = gameObject.GetComponent<Collider>();
			if (c != null && c.enabled) return true;

			Collider2D b = GetComponent<Collider2D>();
			return (b != null && b.enabled);
		}
		set
		{
			// Only a real change is applied, so an unchanged value does not reset the shown
			// texture.
			if (isEnabled != value)
			{
				Collider c = gameObject.GetComponent<Collider>();

				if (c != null)
				{
					c.enabled = value;
					SetState(value ? State.Normal : State.Disabled);
				}
				else
				{
					Collider2D b = GetComponent<Collider2D>();

					if (b != null)
					{
						b.enabled = value;
						SetState(value ? State.Normal : State.Disabled);
					}
					else
					{
						// With no collider, only the component flag is toggled and the texture is
						// left as it is.
						enabled = value;
					}
				}
			}
		}
	}

	/// <summary>
	/// The texture used by the normal state.
	/// </summary>

	public Texture2D normalSprite
	{
		get
		{
			return mNormalSprite;
		}
		set
		{
			// With a target and an earlier normal texture, the new one is shown at once whatever
			// the state. Otherwise it is shown only while in the normal state.
			if (mSprite != null && mNormalSprite != null)
			{
				mNormalSprite = value;
				SetSprite(value);
				NGUITools.SetDirty(mSprite);
			}
			else
			{
				mNormalSprite = value;
				if (mState == State.Normal) SetSprite(value);
			}
		}
	}

	/// <summary>
	/// Highlight the button when the mouse hovers over it.
	/// </summary>

	protected void OnEnable ()
	{
		if (isEnabled)
		{
			if (mInitDone)
			{
				// Controllers follow selection and mice follow hover. Any other scheme returns to
				// normal.
				if (UICamera.currentScheme == UICamera.ControlScheme.Controller)
				{
					OnHover(UICamera.selectedObject == gameObject);
				}
				else if (UICamera.currentScheme == UICamera.ControlScheme.Mouse)
				{
					OnHover(UICamera.hoveredObject == gameObject);
				}
				else
				{
					SetState(State.Normal);
				}
			}
		}
		else SetState(State.Disabled);
	}

	/// <summary>
	/// Raises the hover event.
	/// </summary>

	void OnHover (bool isOver) { if (isEnabled) SetState(isOver ? State.Hover : State.Normal); }

	/// <summary>
	/// Raises the press event.
	/// </summary>

	void OnPress (bool pressed) { SetState(pressed ? State.Pressed : State.Normal); }


	/// <summary>
	/// Raises the click event.
	/// </summary>

	void OnClick ()
	{
		// While one button runs its actions, a click arriving through any button is ignored, and
		// current is cleared afterwards.
		if (current == null && isEnabled)
		{
			current = this;
			EventDelegate.Execute(onClick);
			current = null;
		}
	}

	public void SetState (State state)
	{
		if (mSprite != null)
		{
			switch (state)
			{
				case State.Normal:
					SetSprite(mNormalSprite);
					break;

				case State.Hover:
					SetSprite((mHoverSprite != null) ? mHoverSprite : mNormalSprite);
					break;

				case State.Pressed:
					SetSprite((mPressedSprite != null) ? mPressedSprite : mNormalSprite);
					break;

				case State.Disabled:
					SetSprite(mDisabledSprite != null ? mDisabledSprite : mNormalSprite);
					break;
			}
		}
	}
	protected void SetSprite (Texture2D sp)
	{
		// A null texture is skipped, so with no fallback the old texture stays.
		if (mSprite != null && sp != null)
		{
			mSprite.mainTexture = sp;
			if (pixelSnap) mSprite.MakePixelPerfect();
		}
	}
}
