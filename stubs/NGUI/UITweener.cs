// Replacement of NGUI: UITweener, the base of all tweens (NGUI's and the project's own).
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Method
	{
		Linear,
		EaseIn,
		EaseOut,
		EaseInOut,
	}

	public enum Style
	{
		Once,
		Loop,
		PingPong,
	}

	public Method method = Method.Linear;
	public Style style = Style.Once;
	public float duration = 1f;

	public List<EventDelegate> onFinished = new List<EventDelegate>();

	/// <summary>
	/// When a Once tween ends, callWhenFinished is sent to eventReceiver with the tween as argument.
	/// </summary>
	public GameObject eventReceiver;
	public string callWhenFinished;

	float mFactor = 0f;
	float mDirection = 1f;

	void Update ()
	{
		mFactor += (duration > 0f ? Time.deltaTime / duration : 1f) * mDirection;

		if (style == Style.Loop)
		{
			if (mFactor > 1f) mFactor -= Mathf.Floor(mFactor);
		}
		else if (style == Style.PingPong)
		{
			// Turns back at either end.
			if (mFactor > 1f)
			{
				mFactor = 1f - (mFactor - Mathf.Floor(mFactor));
				mDirection = -1f;
			}
			else if (mFactor < 0f)
			{
				mFactor = -mFactor;
				mFactor -= Mathf.Floor(mFactor);
				mDirection = 1f;
			}
		}

		if (style == Style.Once && (mFactor >= 1f || mFactor < 0f))
		{
			mFactor = Mathf.Clamp01(mFactor);
			Sample(mFactor, true);
			enabled = false;
			Finish();
		}
		else Sample(mFactor, false);
	}

	void Finish ()
	{
		// Read first: a callback may restart this tween with other receivers.
		GameObject receiver = eventReceiver;
		string call = callWhenFinished;
		EventDelegate.Execute(onFinished);
		if (receiver != null && !string.IsNullOrEmpty(call))
			receiver.SendMessage(call, this, SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// Applies the easing method to the factor and updates the tweened value.
	/// </summary>
	public void Sample (float factor, bool isFinished)
	{
		float val = Mathf.Clamp01(factor);
		if (method == Method.EaseIn) val = 1f - Mathf.Cos(val * Mathf.PI * 0.5f);
		else if (method == Method.EaseOut) val = Mathf.Sin(val * Mathf.PI * 0.5f);
		else if (method == Method.EaseInOut) val = 0.5f - 0.5f * Mathf.Cos(val * Mathf.PI);
		OnUpdate(val, isFinished);
	}

	/// <summary>
	/// Sets the tweened value for an eased factor (0 = from, 1 = to).
	/// </summary>
	abstract protected void OnUpdate (float factor, bool isFinished);

	/// <summary>
	/// Replaces onFinished with the callback.
	/// </summary>
	public void SetOnFinished (EventDelegate.Callback del)
	{
		onFinished.Clear();
		onFinished.Add(new EventDelegate(del));
	}

	/// <summary>
	/// Starts a Once tween of type T on the object, reusing the one it has. The caller sets from/to.
	/// </summary>
	static public T Begin<T> (GameObject go, float duration) where T : UITweener
	{
		T comp = null;
		foreach (T t in go.GetComponents<T>())
		{
			if (t.GetType() == typeof(T)) comp = t;
		}
		if (comp == null) comp = go.AddComponent<T>();

		comp.mFactor = 0f;
		comp.mDirection = 1f;
		comp.duration = duration;
		comp.style = Style.Once;
		comp.eventReceiver = null;
		comp.callWhenFinished = null;
		comp.enabled = true;
		return comp;
	}
}
