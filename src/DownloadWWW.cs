using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DownloadWWW : MonoBehaviour {

    private string t;
	void Start () {
        StartCoroutine(Download());
    }

    IEnumerator Download()
    {
        WWW www = new WWW("http://cn.bing.com");

        yield return www;
        if (!string.IsNullOrEmpty(www.error))
        {
            www.Dispose();
            yield break;
        }
        foreach (var item in www.responseHeaders)
        {
            t += item.Key + "  " + item.Value + "\n";
        }
        t += www.text;
        www.Dispose();
    }

}
