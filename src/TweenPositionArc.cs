using UnityEngine;

/// <summary>
/// Moves the local position from 'from' to 'to' along an arc that rises 'height' above the
/// straight line at its middle.
/// </summary>
public class TweenPositionArc : UITweener
{
	public Vector3 from;
	public Vector3 to;
	public float height;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		transform.localPosition = from * (1f - factor) + to * factor + Vector3.up * (height * Mathf.Sin(factor * Mathf.PI));
	}

	static public TweenPositionArc Begin(GameObject go, float duration, Vector3 pos, float height)
	{
		TweenPositionArc comp = UITweener.Begin<TweenPositionArc>(go, duration);
		comp.from = go.transform.localPosition;
		comp.to = pos;
		comp.height = height;
		if (duration <= 0f)
		{
			comp.Sample(1f, true);
			comp.enabled = false;
		}
		return comp;
	}
}
