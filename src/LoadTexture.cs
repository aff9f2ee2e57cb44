using UnityEngine;

[ExecuteInEditMode]
[AddComponentMenu("NGUI/UI/LoadTexture")]
public class LoadTexture : UITexture
{
	[SerializeField][HideInInspector]string texture_path_;
	Texture2D loaded_texture_;
	public string texture_path{
		get{return this.texture_path_;}
		// Reloads only when the path actually changes, and a null value throws here.
		set{ if(!value.Equals(this.texture_path_)){
				this.texture_path_ = value;
				this.Reload ();
			}
		}
	}

    private System.Collections.IEnumerator LoadCoroutine()
    {
        string path = this.texture_path_;
        var www = new WWW("file:///" + path);

        yield return www;
        // A load for a path changed meanwhile is dropped: the new path's load shows its picture.
        if (path == this.texture_path_)
            mainTexture = loaded_texture_ = www.texture;
        www.Dispose();
    }

	public void Reload()
	{
		this.Dispose ();
        CoroutineManager.instance.StartCoroutine(LoadCoroutine());
	}

	void OnDestroy()
	{
		Dispose ();
	}

	void Dispose()
	{
		// The texture this widget loaded is destroyed, not only dropped.
		if (loaded_texture_ != null)
			Destroy(loaded_texture_);
		loaded_texture_ = null;
		mainTexture = null;
	}
}
