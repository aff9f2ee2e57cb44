/*
 * Starts a StreamingAssetsManager update check on Start, then shows each reported event with its
 * counts, formatted as "event, 3/10", in a text field and the log.
 */
using UnityEngine;
using UnityEngine.UI;

public class TestUpdate : MonoBehaviour
{
    public Text m_text;
    void Start ()
    {
        StreamingAssetsManager manager = GetComponent<StreamingAssetsManager>();
        manager.CheckUpdate( OnUpdateEvent );
    }

    void OnUpdateEvent( StreamingAssetsManager.UpdateEventType e, int downloadCount, int totalCount)
    {
        string s = string.Format("{0}, {1}/{2}", e, downloadCount, totalCount);
        m_text.text = s;
        Debug.Log( s );
    }
}
