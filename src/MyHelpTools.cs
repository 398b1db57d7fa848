using UnityEngine;

/// <summary>
/// Small helpers shared by the scripts: child creation, safe destroy, circle layout, messages.
/// </summary>
public class MyHelpTools
{
	/// <summary>
	/// Instantiates the prefab under parent with a reset local transform and the parent's layer.
	/// </summary>
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = Object.Instantiate(prefab) as GameObject;
		Transform t = go.transform;
		t.parent = parent.transform;
		t.localPosition = Vector3.zero;
		t.localRotation = Quaternion.identity;
		t.localScale = Vector3.one;
		go.layer = parent.layer;
		return go;
	}

	/// <summary>
	/// Destroys a GameObject or a Component; null (or already destroyed) is ignored.
	/// </summary>
	public static void ToDoDestroy(Object obj)
	{
		if (obj != null)
		{
			Object.Destroy(obj);
		}
	}

	/// <summary>
	/// The point at angle degrees on a circle of the given radius, x = cos, y = sin.
	/// </summary>
	public static Vector2 CenterRadiusPoint(float angle, float radius)
	{
		float rad = angle * Mathf.Deg2Rad;
		return new Vector2(Mathf.Cos(rad) * radius, Mathf.Sin(rad) * radius);
	}

	public static void SetScreenScale(int width, int height, bool fullScreen)
	{
		Screen.SetResolution(width, height, fullScreen);
	}

	public static void SendMessageToGameObject(GameObject go, string method, bool requireReceiver)
	{
		if (go != null && !string.IsNullOrEmpty(method))
		{
			go.SendMessage(method, requireReceiver ? SendMessageOptions.RequireReceiver : SendMessageOptions.DontRequireReceiver);
		}
	}
}
