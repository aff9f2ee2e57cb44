/*
 * Wraps an API call in a JSON envelope, posts it to the base URL plus the API name, and reports a
 * status code and a reply string to the caller's callback. NetworkRequest builds the envelope and
 * starts a coroutine that disables the current EventSystem while the request is in flight and
 * re-enables it before calling back. A session counter is sent with each request and rises after
 * each request that reaches the server. The remaining serializable classes describe login and user
 * data payloads.
 */
using System;
using System.Text;
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;

[Serializable]
public class ReceiveBean
{
    public string userId;
    public string session;
    public string faceName;
    public string sessionTag;
    public string receiveStr;
}

[Serializable]
public class BackBean
{
    public long systemTime;
    public int state;
    public bool successful;
    public int faildCode;
    public string backStr;
}

public class NetworkClient : MonoBehaviour
{
    public static NetworkClient Instance
    {
        get;
        private set;
    }

    public string UrlBasic = "http://203.0.113.10:8090/designserver/";

    string Url;
    /// <summary>
    /// Sent as sessionTag; it counts requests that returned without a transport error, whatever
    /// their body held.
    /// </summary>
    int SessionTag = 0;

    EventSystem CurrentEvent;

    /// <summary>
    /// 傳送網路訊息
    /// </summary>
    /// <param name="FaceName">Api名稱</param>
    /// <param name="ReceiveStr">請求Json字串</param>
    /// <param name="Callback">回傳Int:系統狀態與Json:回傳Api字串</param>
    public void NetworkRequest(string UserId, string FaceName, string ReceiveStr, Action<int, string> Callback)
    {
        Url = UrlBasic + FaceName;

        ReceiveBean Request = new ReceiveBean()
        {
            userId = UserId,
            session = " ",
            faceName = FaceName,
            sessionTag = SessionTag.ToString(),
            receiveStr = ReceiveStr
        };

        string SendStr = JsonUtility.ToJson(Request);
        // StartCoroutine runs SendRequest up to its first yield at once, so the WWW below is built
        // with the Url set just above.
        StartCoroutine(SendRequest(SendStr, Callback));
    }

    private IEnumerator SendRequest(string RequestJson, Action<int, string> Callback)
    {
        Debug.Log("RequestJson : " + RequestJson);

        // Disabling the EventSystem stops UI input from being processed until the reply arrives.
        CurrentEvent.enabled = false;

        byte[] RequestByte = Encoding.Default.GetBytes(RequestJson);

        WWW Request = new WWW(Url, RequestByte);

        yield return Request;

        int ReceiveState;
        string ReceiveJson;

        // Status codes are 9 for a transport error or an unreadable body, 0 with backStr on
        // success, and otherwise the server's state with an empty string; for example, a body with
        // successful false and state 3 gives (3, "").
        if (string.IsNullOrEmpty(Request.error))
        {
            // 計數遞增
            SessionTag++;
            Debug.Log("ReceiveJson : " + Request.text);
            BackBean Back = null;
            try
            {
                Back = JsonUtility.FromJson<BackBean>(Request.text);
            }
            catch (Exception)
            {
            }
            
            if (Back == null)
            {
                // An empty or unreadable body counts as a failed request.
                ReceiveState = 9;
                ReceiveJson = Request.text;
            }
            else if (Back.successful)
            {
                ReceiveState = 0;
                ReceiveJson = Back.backStr;
            }
            else
            {
                ReceiveState = Back.state;
                ReceiveJson = string.Empty;
            }
        }
        else
        {
            ReceiveState = 9;
            ReceiveJson = Request.error;
        }

        CurrentEvent.enabled = true;
        Callback(ReceiveState, ReceiveJson);
    }

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        CurrentEvent = EventSystem.current;
    }

    private void OnDestroy()
    {
        Instance = null;
        CurrentEvent = null;
    }
}

[Serializable]
public class LoginInfoReceive
{
    public string pass;
    public string token;
    public string fbid;
    public string deviceId;
}

[Serializable]
public class LoginInfoBack
{
    public int state;
    public UserDataBean userData;
}

/// <summary>
/// JsonUtility fills only the public fields of [Serializable] types, which is why every nested
/// bean, including those held in arrays, carries the attribute.
/// </summary>
[Serializable]
public class UserDataBean
{
    public long userId;
    public string name;
    public string pass;
    public int type;
    public int exp;
    public int cash;
    public int diamond;
    public StockBean[] items;
    public DesignBean[] works;
}

[Serializable]
public class StockBean
{
    public int itemId;
    public int itemCount;
}

[Serializable]
public class DesignBean
{
    public long designId;
    public long userId;
    public int missionId;
    public int star;
    public string path;
    public StockBean[] items;
}
