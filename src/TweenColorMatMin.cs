using UnityEngine;

/// <summary>
/// TweenColorMat under its own type, for the pulsing edge light material.
/// </summary>
public class TweenColorMatMin : TweenColorMat
{
	static public new TweenColorMatMin Begin(GameObject go, float duration, Color color, Material material)
	{
		return Begin<TweenColorMatMin>(go, duration, color, material);
	}
}
