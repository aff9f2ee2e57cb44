/*
 * Shows a different cover picture on this object's Image each time it starts. GetCoverName
 * advances a counter saved in the temporary cache folder and builds the cover_NN.png name from it,
 * and ChangeCover then loads that file from the streaming assets Cover folder into a sprite.
 */
using System.Collections;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class CoverMgr : MonoBehaviour
{
	private Image CoverImage;
	private string FilePath;
	private string CoverPath;
	private readonly string CoverHead = "cover_";

	private void Awake ()
	{
		FilePath = Application.temporaryCachePath + "/CoverName.txt";
		CoverPath = Application.streamingAssetsPath + "/Cover/";
		CoverImage = GetComponent<Image> ();
	}

	private void Start ()
	{
		StartCoroutine (ChangeCover ());
	}

	private IEnumerator ChangeCover ()
	{
		string CoverName = GetCoverName ();
		WWW www = new WWW (string.Format ("file://{0}{1}", CoverPath, CoverName));
		yield return www;
		// If loading fails, the Image keeps whatever sprite it already had.
		if (www != null && string.IsNullOrEmpty (www.error)) {
			Texture2D tempTexture = www.texture;
			Sprite sprite = Sprite.Create (tempTexture, new Rect (0, 0, tempTexture.width, tempTexture.height), new Vector2 (0.5f, 0.5f));
			CoverImage.sprite = sprite;
		}
	}

	private string GetCoverName ()
	{
		int index = 1;
		if (File.Exists (FilePath)) {
			// int.Parse throws if the saved text is not a whole number.
			index = int.Parse (File.ReadAllText (FilePath));
			index++;
			// Wraps to 1 when the next numbered file is absent; a saved 3 tries cover_04.png, and
			// D2 pads only to two digits, so 100 gives cover_100.png.
			if (!File.Exists (string.Format ("{0}{1}{2:D2}.png", CoverPath, CoverHead, index))) {
				index = 1;
			}
		}
		File.WriteAllText (FilePath, index.ToString ());
		return string.Format ("{0}{1:D2}.png", CoverHead, index);
	}
}
