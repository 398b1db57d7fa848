// Replacement of NGUI: the tweens src uses. Each Begin(go, duration, to) starts from the current value.
using UnityEngine;

/// <summary>
/// A tween of one value; Begin starts it from the current value.
/// </summary>
public abstract class TweenValue<V> : UITweener
{
	public V from;
	public V to;

	public abstract V value { get; set; }

	static protected T Begin<T> (GameObject go, float duration, V target) where T : TweenValue<V>
	{
		T comp = UITweener.Begin<T>(go, duration);
		comp.from = comp.value;
		comp.to = target;
		return comp;
	}
}

public class TweenPosition : TweenValue<Vector3>
{
	public override Vector3 value { get { return transform.localPosition; } set { transform.localPosition = value; } }

	protected override void OnUpdate (float factor, bool isFinished) { value = from * (1f - factor) + to * factor; }

	static public TweenPosition Begin (GameObject go, float duration, Vector3 pos) { return Begin<TweenPosition>(go, duration, pos); }
}

public class TweenScale : TweenValue<Vector3>
{
	public override Vector3 value { get { return transform.localScale; } set { transform.localScale = value; } }

	protected override void OnUpdate (float factor, bool isFinished) { value = from * (1f - factor) + to * factor; }

	static public TweenScale Begin (GameObject go, float duration, Vector3 scale) { return Begin<TweenScale>(go, duration, scale); }
}

/// <summary>
/// Tweens the local rotation by Euler angles, or along the shortest arc with quaternionLerp.
/// </summary>
public class TweenRotation : UITweener
{
	public Vector3 from;
	public Vector3 to;
	public bool quaternionLerp = false;

	public Quaternion value { get { return transform.localRotation; } set { transform.localRotation = value; } }

	protected override void OnUpdate (float factor, bool isFinished)
	{
		value = quaternionLerp ? Quaternion.Slerp(Quaternion.Euler(from), Quaternion.Euler(to), factor) :
			Quaternion.Euler(from * (1f - factor) + to * factor);
	}

	static public TweenRotation Begin (GameObject go, float duration, Quaternion rot)
	{
		TweenRotation comp = UITweener.Begin<TweenRotation>(go, duration);
		comp.from = comp.value.eulerAngles;
		comp.to = rot.eulerAngles;
		return comp;
	}
}

/// <summary>
/// Tweens the alpha of the object's widget.
/// </summary>
public class TweenAlpha : TweenValue<float>
{
	public override float value { get { return GetComponent<UIWidget>().alpha; } set { GetComponent<UIWidget>().alpha = value; } }

	protected override void OnUpdate (float factor, bool isFinished) { value = Mathf.Lerp(from, to, factor); }

	static public TweenAlpha Begin (GameObject go, float duration, float alpha) { return Begin<TweenAlpha>(go, duration, alpha); }
}

/// <summary>
/// Tweens the colour of the object's widget, or else of its renderer's material.
/// </summary>
public class TweenColor : TweenValue<Color>
{
	public override Color value
	{
		get
		{
			UIWidget w = GetComponent<UIWidget>();
			return w != null ? w.color : GetComponent<Renderer>().material.color;
		}
		set
		{
			UIWidget w = GetComponent<UIWidget>();
			if (w != null) w.color = value;
			else GetComponent<Renderer>().material.color = value;
		}
	}

	protected override void OnUpdate (float factor, bool isFinished) { value = Color.Lerp(from, to, factor); }

	static public TweenColor Begin (GameObject go, float duration, Color color) { return Begin<TweenColor>(go, duration, color); }
}
