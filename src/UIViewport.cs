using UnityEngine;

/// <summary>
/// Add this script to the viewport camera to make it match the target camera's viewport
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
	
	void Start ()
	{
		mCam = camera;
		if (sourceCamera == null) sourceCamera = Camera.main;
	}

	void LateUpdate ()
	{
		if (topLeft != null && bottomRight != null) 
		{
			// The camera renders only while the top-left marker is active.
			if(topLeft.gameObject.activeInHierarchy)
			{
				Vector3 tl = sourceCamera.WorldToScreenPoint(topLeft.position);
				Vector3 br = sourceCamera.WorldToScreenPoint(bottomRight.position);
				// Screen y grows upward, so br.y is the bottom edge. At 1000x1000, tl (100,500)
				// and br (300,200) give rect (0.1, 0.2, 0.2, 0.3).
				Rect rc = new Rect(tl.x / Screen.width, br.y / Screen.height, (br.x - tl.x) / Screen.width, (tl.y - br.y) / Screen.height);		
				// Orthographic size scales with the rect's height fraction, so world units per
				// pixel stay constant.
				float size = fullSize * rc.height;
				
				// Only update the rect and orthographic size properties if they actually changed,
				// because doing so triggers a whole lot of processing within Unity's camera
				if (rc != mCam.rect) mCam.rect = rc;
				if (mCam.orthographicSize != size) mCam.orthographicSize = size;
				mCam.enabled = true;
			}
			else
			{
				mCam.enabled = false;
			}
		}
	}
}
