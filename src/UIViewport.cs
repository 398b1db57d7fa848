/*
 * Each frame, the screen positions of two marker transforms set this camera's normalized viewport
 * rectangle, and its orthographic size is scaled to match.
 */
using UnityEngine;

[AddComponentMenu("NGUI/UI/Viewport Camera"), RequireComponent(typeof(Camera)), ExecuteInEditMode]
public class UIViewport : MonoBehaviour
{
	public Camera sourceCamera;
	public Transform topLeft;
	public Transform bottomRight;
	public float fullSize = 1f;

	private Camera mCam;

	void Start ()
	{
		// Falls back to Camera.main when no source camera is assigned, so LateUpdate needs one of
		// the two to exist.
		mCam = GetComponent<Camera>();

		if (sourceCamera == null)
		{
			sourceCamera = Camera.main;
		}
	}

	void LateUpdate ()
	{
		if (topLeft != null && bottomRight != null)
		{
			Vector3 tl = sourceCamera.WorldToScreenPoint(topLeft.position);
			Vector3 br = sourceCamera.WorldToScreenPoint(bottomRight.position);
			// Screen y grows upward, so the bottom-right marker gives the rect's bottom edge. For
			// example, on a 1000x800 screen with tl (100,600) and br (500,200), the rect is x 0.1,
			// y 0.25, width 0.4, height 0.5.
			Rect rect = new Rect(tl.x / Screen.width, br.y / Screen.height, (br.x - tl.x) / Screen.width, (tl.y - br.y) / Screen.height);
			// With height 0.5 and fullSize 1, the orthographic size becomes 0.5.
			float size = fullSize * rect.height;

			if (rect != mCam.rect)
			{
				mCam.rect = rect;
			}

			if (mCam.orthographicSize != size)
			{
				mCam.orthographicSize = size;
			}
		}
	}
}
