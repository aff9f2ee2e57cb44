/*
 * NGUI texture widget that shows an image fetched by the shared Texture2D WebResLoader.
 * LoadFromURL releases the previous handle through Dispose, shows the optional tex_loading child,
 * and stores the new handle. The load callback hides that child, ignores results whose texture
 * name does not match the current URL's hash, and then assigns the texture. Dispose, which also
 * runs on destroy, recycles the handle and clears the texture.
 */
using System;
using UnityEngine;

/// <summary>
/// Web贴图控件
/// </summary>
[ExecuteInEditMode]
[AddComponentMenu("NGUI/UI/WebTexture")]
public class WebTexture : UITexture
{
	private string currentURL;

	/// <summary>
	/// Fetched again wherever it is used, in case Awake has not run yet.
	/// </summary>
	private WebResLoader texLoader;

	private Transform obj_loading;

    private int request_index;

    protected override void Awake()
	{
		base.Awake();
		texLoader = WebResLoader.GetInstance (typeof(Texture2D));
        request_index = -1;
		if (obj_loading == null) 
		{
			// Optional child that is shown only while a download is pending.
			obj_loading = transform.Find("tex_loading");
			if(obj_loading)
			{
				obj_loading.gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// 加载远程贴图
	/// </summary>
	public void LoadFromURL(string url, bool useOriginalSize, 
		Action<Texture2D> callbackLoadComplete)
	{
		if (texLoader == null) {
			texLoader = WebResLoader.GetInstance (typeof(Texture2D));
		}

		// Asking again for the URL already shown does nothing, and the callback is not invoked.
		if (url == this.currentURL) 
		{
			return;
		}

		this.Dispose ();
		this.currentURL = url;

		if(obj_loading)
		{
			obj_loading.gameObject.SetActive(true);
		}

        // On a pool hit the callback runs inside Load, and -1 is stored as the handle.
        this.request_index = this.texLoader.Load (this.currentURL, (UnityEngine.Object obj)=>
		{
            if (obj_loading) {
                obj_loading.gameObject.SetActive (false);
            }
            Texture2D tmp_tex = obj as Texture2D;
            if (tmp_tex == null) {
                Debug.LogWarning (this.currentURL);
                Debug.LogWarning ("下载贴图失败");
                // Forgets the failed URL, so asking for it again starts a new load.
                this.currentURL = null;
                return;
            }
            int hash_code = this.currentURL.GetHashCode ();
            // The loader names each texture after its URL hash, so a result for an earlier URL is
            // ignored here.
            if (hash_code != int.Parse (tmp_tex.name)) {
                return;
            }

            this.mainTexture = tmp_tex;
            if (useOriginalSize && tmp_tex != null) {
                this.width = tmp_tex.width;
                this.height = tmp_tex.height;
            }
            if (callbackLoadComplete!= null) {
                callbackLoadComplete (tmp_tex);
            }
            return;
        });
	}

	private void OnDestroy()
	{
		this.obj_loading = null;
		this.Dispose ();
	}

	/// <summary>
	/// 销毁对象
	/// </summary>
	public void Dispose()
	{
		if(this.texLoader == null)
		{
			this.texLoader = WebResLoader.GetInstance(typeof(Texture2D));
		}

        if (!string.IsNullOrEmpty (this.currentURL)) {
            // A handle of -1 from a pool hit still returns the texture to the pool.
            this.texLoader.Recycle (this.currentURL, this.request_index);
            this.request_index = -1;
        }
        this.request_index = -1;
        this.currentURL = null;
		this.mainTexture = null;
	}
}
