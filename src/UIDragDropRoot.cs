using UnityEngine;

/// <summary>
/// Trivially simple script that simply sets the root for drag & drop operations.
/// </summary>

[AddComponentMenu("NGUI/Interaction/Drag and Drop Root")]
public class UIDragDropRoot : MonoBehaviour
{
	static public Transform root;

	void OnEnable () { root = transform; }
	/// <summary>
	/// Only the current root clears it, so the most recently enabled root stays in place.
	/// </summary>
	void OnDisable () { if (root == transform) root = null; }
}
