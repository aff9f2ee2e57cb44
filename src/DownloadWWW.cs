/*
 * On start, fetches a fixed page. On success it builds responseText from one "key value" line per
 * response header followed by the body; on error it disposes the request and stops.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DownloadWWW : MonoBehaviour {

    private string responseText;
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
            responseText += item.Key + "  " + item.Value + "\n";
        }
        responseText += www.text;
        www.Dispose();
    }

}
