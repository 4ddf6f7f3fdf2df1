using UnityEngine;

/// <summary>
/// Restricts the camera's rendering to the screen rectangle indicated by the two transforms, scaling its orthographic size to match.
/// </summary>

[RequireComponent(typeof(Camera))]
[ExecuteInEditMode]
[AddComponentMenu("NGUI/UI/Viewport Camera")]
public class UIViewport : MonoBehaviour
{
	public Camera sourceCamera;
	public Transform topLeft;
	public Transform bottomRight;
	public float fullSize = 1f;

	Camera mCam;

	/// <summary>
	/// Falls back to the main camera when no source camera is assigned.
	/// </summary>
	void Start ()
	{
		mCam = camera;
		if (sourceCamera == null) sourceCamera = Camera.main;
	}

	void LateUpdate ()
	{
		// Until both corners are set, the camera keeps whatever rect and size it last had.
		if (topLeft != null && bottomRight != null)
		{
			// Screen-space position of the corners of the target rectangle
			Vector3 p0 = sourceCamera.WorldToScreenPoint(topLeft.position);
			Vector3 p1 = sourceCamera.WorldToScreenPoint(bottomRight.position);

			// Screen rectangle the target area occupies
			Rect rect = new Rect(p0.x / Screen.width, p1.y / Screen.height,
				(p1.x - p0.x) / Screen.width, (p0.y - p1.y) / Screen.height);

			// Screen y grows upward, so the bottom-right corner gives the rect's y. E.g. p0
			// (100,600), p1 (500,200) on 1000x800 gives rect (0.1, 0.25, 0.4, 0.5), and the size
			// is fullSize*0.5.
			float size = fullSize * rect.height;

			// Only modify these properties if they actually changed as sometimes there may be other scripts working with the camera
			if (rect != mCam.rect) mCam.rect = rect;
			if (mCam.orthographicSize != size) mCam.orthographicSize = size;
		}
	}
}
