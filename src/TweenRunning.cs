using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Spins the object about Axis at least m_MinRun full turns, forward (angle growing) or back,
/// and stops exactly at m_Angle. onRunning runs on every update.
/// </summary>
public class TweenRunning : UITweener
{
	public Vector3 Axis = Vector3.up;
	public List<EventDelegate> onRunning = new List<EventDelegate>();

	private int m_MinRun;
	private float m_Angle;
	private bool m_Front;
	private bool m_Planned;
	private float m_From;
	private float m_Total;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		// Planned on the first update, so an Axis set after Begin is used.
		if (!m_Planned)
		{
			m_Planned = true;
			m_From = Vector3.Dot(transform.localRotation.eulerAngles, Axis);
			if (m_Front)
			{
				m_Total = m_MinRun * 360f + Mathf.Repeat(m_Angle - m_From, 360f);
			}
			else
			{
				m_Total = -(m_MinRun * 360f + Mathf.Repeat(m_From - m_Angle, 360f));
			}
		}
		float angle = isFinished ? m_Angle : m_From + m_Total * factor;
		transform.localRotation = Quaternion.Euler(Axis * angle);
		EventDelegate.Execute(onRunning);
	}

	static public TweenRunning BeginFront(GameObject go, float duration, int minRun, float angle)
	{
		return Begin(go, duration, minRun, angle, true);
	}

	static public TweenRunning BeginBack(GameObject go, float duration, int minRun, float angle)
	{
		return Begin(go, duration, minRun, angle, false);
	}

	static TweenRunning Begin(GameObject go, float duration, int minRun, float angle, bool front)
	{
		TweenRunning comp = UITweener.Begin<TweenRunning>(go, duration);
		comp.m_MinRun = minRun;
		comp.m_Angle = angle;
		comp.m_Front = front;
		comp.m_Planned = false;
		if (duration <= 0f)
		{
			comp.Sample(1f, true);
			comp.enabled = false;
		}
		return comp;
	}
}
