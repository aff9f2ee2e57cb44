/*
 * Sets an image's width to show loading progress and keeps its original height.
 */
using UnityEngine;
using UnityEngine.UI;

public class ProgressBar : MonoBehaviour
{
    public Image ProgressImage;
    public float MaxLength;

    private float ProgressHeight;

    private void Progress( object Sender, LoadingEventArgs E )
    {
        // The width is MaxLength times ProgressValue; for example, 400 × 0.25 gives 100.
        ProgressImage.rectTransform.sizeDelta = new Vector2(MaxLength * E.ProgressValue, ProgressHeight);
    }

    private void Awake()
    {
        ProgressHeight = ProgressImage.rectTransform.sizeDelta.y;
    }

    private void OnDestroy()
    {
    }
}
