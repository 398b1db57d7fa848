// Replacement of NGUI: NGUITools, the helpers src calls.
using UnityEngine;

static public class NGUITools
{
	/// <summary>
	/// The first T on the object or on one of its parents.
	/// </summary>
	static public T FindInParents<T> (GameObject go) where T : Component
	{
		if (go == null) return null;
		for (Transform t = go.transform; t != null; t = t.parent)
		{
			T comp = t.GetComponent<T>();
			if (comp != null) return comp;
		}
		return null;
	}

	/// <summary>
	/// Marks an object changed for the editor; the player has nothing to do.
	/// </summary>
	static public void SetDirty (Object obj) { }
}
