using UnityEngine;

[ExecuteInEditMode]
[AddComponentMenu("NGUI/UI/LoadTexture")]
public class LoadTexture : UITexture
{
	[SerializeField][HideInInspector]string texture_path_;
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
        var www = new WWW("file:///" + this.texture_path_);

        yield return www;
        mainTexture = www.texture;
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
		mainTexture = null;
	}
}
