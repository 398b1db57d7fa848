// Replacement of NGUI: UIPanel, UIDrawCall.Clipping, UIScrollView, UICenterOnChild, SpringPanel.
// Nothing is drawn or clipped; a scroll view moves by moving its panel's transform.
using UnityEngine;

public class UIDrawCall
{
	public enum Clipping
	{
		None,
		SoftClip,
	}
}

public class UIPanel : MonoBehaviour
{
	[SerializeField] int mDepth = 0;
	[SerializeField] int mSortingOrder = 0;
	[SerializeField] UIDrawCall.Clipping mClipping = UIDrawCall.Clipping.None;

	public int depth { get { return mDepth; } set { mDepth = value; } }

	public int sortingOrder { get { return mSortingOrder; } set { mSortingOrder = value; } }

	public UIDrawCall.Clipping clipping { get { return mClipping; } set { mClipping = value; } }

	public Transform cachedTransform { get { return transform; } }

	public GameObject cachedGameObject { get { return gameObject; } }
}

public class UIScrollView : MonoBehaviour
{
	public enum Movement
	{
		Horizontal,
		Vertical,
		Unrestricted,
	}

	public Movement movement = Movement.Horizontal;

	public bool canMoveHorizontally { get { return movement != Movement.Vertical; } }

	public bool canMoveVertically { get { return movement != Movement.Horizontal; } }
}

/// <summary>
/// Put on the content of a scroll view: CenterOn springs the panel so that a child is at its centre.
/// </summary>
public class UICenterOnChild : MonoBehaviour
{
	public float springStrength = 8f;

	public void CenterOn (Transform target)
	{
		UIPanel panel = NGUITools.FindInParents<UIPanel>(gameObject);
		if (panel == null || target == null) return;

		// The panel offset is the negated position of the child inside the panel.
		Vector3 pos = -panel.cachedTransform.InverseTransformPoint(target.position);
		UIScrollView sv = panel.GetComponent<UIScrollView>();
		if (sv != null)
		{
			if (!sv.canMoveHorizontally) pos.x = panel.cachedTransform.localPosition.x;
			if (!sv.canMoveVertically) pos.y = panel.cachedTransform.localPosition.y;
		}
		pos.z = panel.cachedTransform.localPosition.z;
		SpringPanel.Begin(panel.cachedGameObject, pos, springStrength);
	}
}

/// <summary>
/// Moves a panel's local position to a target, fast at first and slower near it.
/// </summary>
public class SpringPanel : MonoBehaviour
{
	public Vector3 target = Vector3.zero;
	public float strength = 10f;

	static public SpringPanel Begin (GameObject go, Vector3 pos, float strength)
	{
		SpringPanel sp = go.GetComponent<SpringPanel>();
		if (sp == null) sp = go.AddComponent<SpringPanel>();
		sp.target = pos;
		sp.strength = strength;
		sp.enabled = true;
		return sp;
	}

	void Update ()
	{
		Transform t = transform;
		t.localPosition = Vector3.Lerp(t.localPosition, target, 1f - Mathf.Exp(-strength * Time.deltaTime));
		if ((target - t.localPosition).sqrMagnitude < 0.0001f)
		{
			t.localPosition = target;
			enabled = false;
		}
	}
}
