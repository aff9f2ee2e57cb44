using UnityEngine;

public class DeactiveByTime : MonoBehaviour
{
    public float m_Time;

    private float m_remain;
    // Use this for initialization
    void OnEnable()
    {
        // Restarts the countdown on every enable; an m_Time of zero or less hides it on the first
        // Update.
        m_remain = m_Time;
    }
	
    // Update is called once per frame
    void Update()
    {
        m_remain -= Time.deltaTime;
        if( m_remain <= 0.0f )
        {
            gameObject.SetActive( false );
        }
    }
}
