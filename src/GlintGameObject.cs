using UnityEngine;

/// <summary>
/// Blinks its object's widgets and renderers m_FPS times a second, then after m_OnStop seconds
/// leaves them shown and removes itself.
/// </summary>
public class GlintGameObject : MonoBehaviour
{
	public float m_FPS = 10f;
	public float m_OnStop = 1f;

	private bool m_Show = true;

	void Start()
	{
		InvokeRepeating("Glint", 0f, 1f / m_FPS);
		Invoke("StopGlint", m_OnStop);
	}

	void Glint()
	{
		m_Show = !m_Show;
		SetShow(m_Show);
	}

	void StopGlint()
	{
		CancelInvoke("Glint");
		SetShow(true);
		Destroy(this);
	}

	void SetShow(bool _show)
	{
		foreach (UIWidget w in GetComponentsInChildren<UIWidget>(true))
		{
			w.enabled = _show;
		}
		foreach (Renderer r in GetComponentsInChildren<Renderer>(true))
		{
			r.enabled = _show;
		}
	}
}
