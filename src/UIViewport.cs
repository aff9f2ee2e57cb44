using UnityEngine;



/// <summary>
/// Viewport camera controller lets you use a 3D camera to display a UI in a desired region of the screen.
/// Ideal usage: attach this script to a 3D camera, then make it render into a portion of the screen.
/// All 2D UI objects must be on the same layer as the object this script is attached to.
/// </summary>

[ExecuteInEditMode]
[RequireComponent(typeof(Camera))]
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
        mCam = GetComponent<Camera>();

        if (sourceCamera == null)
            sourceCamera = Camera.main;
    }

    void LateUpdate ()
    {
        if (topLeft != null && bottomRight != null)
        {
            Vector3 tl = sourceCamera.WorldToScreenPoint(topLeft.position);
            Vector3 br = sourceCamera.WorldToScreenPoint(bottomRight.position);

            // Screen y grows upward, so x comes from topLeft and y from bottomRight. Example: tl
            // (100,500), br (300,200) on 1000x1000 gives rect (0.1, 0.2, 0.2, 0.3).
            Rect rect = new Rect(tl.x / Screen.width, br.y / Screen.height,
                (br.x - tl.x) / Screen.width, (tl.y - br.y) / Screen.height);

            // Scaling by the region's height keeps the world-units-per-pixel of a full-screen
            // camera with size fullSize.
            float size = fullSize * rect.height;

            if (rect != mCam.rect) 
				mCam.rect = rect;
            
			if (mCam.orthographicSize != size) 
				mCam.orthographicSize = size;
        }
    }
}
