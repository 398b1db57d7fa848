/*
 * Centers the clicked child in its scroll view, through a parent UICenterOnChild if one exists,
 * else by springing a clipped parent panel.
 */
using UnityEngine;

/// <summary>
/// Attach to a collider on children of a table.
/// </summary>

[AddComponentMenu("NGUI/Interaction/Center Scroll View on Click")]
public class UICenterOnClick : MonoBehaviour
{
	void OnClick ()
	{
		UICenterOnChild cen = NGUITools.FindInParents<UICenterOnChild>(gameObject);
		UIPanel pan = NGUITools.FindInParents<UIPanel>(gameObject);

		if (cen != null)
		{
			if (cen.enabled) cen.CenterOn(transform);
		}
		else if (pan != null && pan.clipping != UIDrawCall.Clipping.None)
		{
			UIScrollView sv = pan.GetComponent<UIScrollView>();
			// Negating the child's panel-space position gives the offset that moves it to the
			// panel's origin.
			Vector3 pos = -pan.cachedTransform.InverseTransformPoint(transform.position);
			// Axes the scroll view cannot move keep the panel's current offset.
			if (!sv.canMoveHorizontally) pos.x = pan.cachedTransform.localPosition.x;
			if (!sv.canMoveVertically) pos.y = pan.cachedTransform.localPosition.y;
			SpringPanel.Begin(pan.cachedGameObject, pos, 6f);
		}
	}
}
