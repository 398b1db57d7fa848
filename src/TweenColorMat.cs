/*
 * Tweens one material's colour by blending linearly from the from colour to the to colour as the
 * tween factor runs; Begin starts the tween from the material's current colour.
 */
using UnityEngine;

/// <summary>
/// Tweens the colour of one material (e.g. one of a renderer's materials).
/// </summary>
public class TweenColorMat : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;
	public Material m_Material;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		m_Material.color = from * (1f - factor) + to * factor;
	}

	static public TweenColorMat Begin(GameObject go, float duration, Color color, Material material)
	{
		return Begin<TweenColorMat>(go, duration, color, material);
	}

	static protected T Begin<T>(GameObject go, float duration, Color color, Material material) where T : TweenColorMat
	{
		T comp = UITweener.Begin<T>(go, duration);
		comp.m_Material = material;
		comp.from = material.color;
		comp.to = color;
		// A zero or negative duration samples the end at once and disables the tweener.
		if (duration <= 0f)
		{
			comp.Sample(1f, true);
			comp.enabled = false;
		}
		return comp;
	}
}
