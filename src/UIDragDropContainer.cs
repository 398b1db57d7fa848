using UnityEngine;

/// <summary>
/// Sample script showing how easy it is to implement a standard container that can be used for drag & drop operations.
/// </summary>

[AddComponentMenu("NGUI/Interaction/Drag and Drop Container")]
public class UIDragDropContainer : MonoBehaviour
{
	/// <summary>
	/// By default the item will be reparented to this object, so it's best to leave this field empty.
	/// You only need to specify a transform if for example your item gets clipped by a panel and
	/// you want to re-assign it to another panel instead.
	/// </summary>

	public Transform reparentTarget;

	protected virtual void Start()
	{
		// An empty target falls back to this object, so dropped items are reparented here.
		if (reparentTarget == null) reparentTarget = transform;
	}
}
