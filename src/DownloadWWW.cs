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
        foreach (var item in www.responseHeaders)
        {
            t += item.Key + "  " + item.Value + "\n";
        }
        t += www.text;
    }

}
