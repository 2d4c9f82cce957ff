using UnityEngine;

/// <summary>
/// Viewport camera -- a camera has could potentially restrict its rendering to a smaller area of the screen.
/// </summary>

[RequireComponent(typeof(Camera))]
[ExecuteInEditMode]
[AddComponentMenu("NGUI/UI/Viewport Camera")]
public class UIViewport : MonoBehaviour
{
	/// <summary>
	/// Camera that will be used to determine the source rect.
	/// </summary>

	public Camera sourceCamera;

	/// <summary>
	/// Object in the world representing the top-left corner of the viewport. If none is specified, viewport rectangle will be used instead.
	/// </summary>

	public Transform topLeft;

	/// <summary>
	/// Object in the world representing the bottom-right corner of the viewport. If none is specified, viewport rectangle will be used instead.
	/// </summary>

	public Transform bottomRight;

	/// <summary>
	/// Which fullscreen size correspond to this camera's orthographic size of 1.
	/// </summary>

	public float fullSize = 1f;

	Camera mCam;

	void Start ()
	{
		// The Camera component is guaranteed by RequireComponent; sourceCamera falls back to the
		// main camera when none is assigned.
		mCam = camera;
		if (sourceCamera == null) sourceCamera = Camera.main;
	}

	/// <summary>
	/// Update the camera's parameters every LateUpdate.
	/// Note that setting the rect's dimensions to smaller values
	/// will make the camera's image look "bigger" because the camera
	/// is rendering to a small portion of the screen.
	/// </summary>

	void LateUpdate ()
	{
		// Both corners are required; with either missing the camera's rect and size are left as
		// they are.
		if (topLeft != null && bottomRight != null)
		{
			Vector3 tl = sourceCamera.WorldToScreenPoint(topLeft.position);
			Vector3 br = sourceCamera.WorldToScreenPoint(bottomRight.position);

			// The rect is normalized to 0..1 and its origin is the bottom-left of the screen, so y
			// comes from the bottom-right corner. For example, on a 1000x500 screen with
			// tl=(100,400) and br=(600,100), the rect is (0.1, 0.2, 0.5, 0.6).
			Rect rect = new Rect(tl.x / Screen.width,
				br.y / Screen.height,
				(br.x - tl.x) / Screen.width,
				(tl.y - br.y) / Screen.height);

			// The orthographic size scales with the rect height, so with fullSize 1 a height of
			// 0.6 gives 0.6.
			float size = fullSize * rect.height;

			if (rect != mCam.rect) mCam.rect = rect;
			if (mCam.orthographicSize != size) mCam.orthographicSize = size;
		}
	}
}
