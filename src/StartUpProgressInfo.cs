using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start-up progress view: shows the step and progress FileUpdateManager reports.
/// </summary>
public class StartUpProgressInfo : MonoBehaviour
{
    public Text m_ProgressInfo;
    public Image m_Progress;

    static private StartUpProgressInfo instance = null;

    /// <summary>
    /// Hands the message to the view when one is up; otherwise it is dropped.
    /// </summary>
    static public new void SendMessage(string method, object value)
    {
        if (instance != null)
        {
            instance.gameObject.SendMessage(method, value, SendMessageOptions.DontRequireReceiver);
        }
    }

    void Awake()
    {
        instance = this;
    }

    void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }

    void SetProgressInfo(string info)
    {
        m_ProgressInfo.text = info;
    }

    void SetProgress(float progress)
    {
        m_Progress.fillAmount = progress;
    }
}
