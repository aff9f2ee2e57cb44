/*
 * Reads a rectangle of the rendered frame into a new texture once per request. Capture stores the
 * area, size and callback and raises a flag. The next OnPostRender on this object then reads the
 * pixels into the texture, clears the flag and hands the texture to the callback.
 */
using UnityEngine;

public class CaptureScreen : MonoBehaviour {

    public static CaptureScreen current;
    private bool grab;
    private Rect capture_area_;
    private int texture_width_;
    private int texture_height_;
    public delegate void OnCaptureEnd(Texture2D texture);
    private OnCaptureEnd call_back_;

    void Start () {
        current = this;
    }

    public void Capture(Rect capture_area, int width, int height, OnCaptureEnd call_back)
    {
        grab = true;
        capture_area_ = capture_area;
        texture_width_ = width;
        texture_height_ = height;
        call_back_ = call_back;
    }

    void OnPostRender()
    {
        if (grab == true)
        {
            Texture2D mTex = new Texture2D(texture_width_, texture_height_);
            // Pixels are copied from the active render target into the texture starting at its
            // corner (0,0).
            mTex.ReadPixels(capture_area_, 0, 0);
            mTex.Apply();
            grab = false;
            call_back_(mTex);
        }
    }
}
