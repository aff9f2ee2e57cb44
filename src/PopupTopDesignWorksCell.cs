/*
 * Shows one design's picture in a list cell. Init stores the design and must run before the
 * LoadImage coroutine, which fetches the picture from a local cache file or from its URL. It then
 * saves the picture to the cache and swaps it into the Image as a new sprite.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class PopupTopDesignWorksCell : MonoBehaviour
{
    [SerializeField]
    private Image WorksImage;
    [SerializeField]
    private Button SkipBtn;

    DesignBean MyDesign;

    public void Init(DesignBean Design)
    {
        MyDesign = Design;
    }

    public IEnumerator LoadImage()
    {
        // 讀取圖片路徑
        string LocalPath = "WorksPic/" + MyDesign.designId + ".png";
        string Url = MyDesign.path;
        WWW WWWPic = WWWFileCache.LoadFromCacheOrDownload(Url, LocalPath);

        // A cached result may already be done, in which case no frame is waited.
        if (!WWWPic.isDone)
        {
            yield return WWWPic;
        }

        if (WWWPic.isDone)
        {
            // 檔案快取
            WWWFileCache.SaveCache(LocalPath, WWWPic);

            Texture2D NewTexture2d = WWWPic.texture;
            // 讀取圖片
            Sprite NewSprite = Sprite.Create(NewTexture2d, new Rect(0, 0, NewTexture2d.width, NewTexture2d.height), new Vector2(0.5f, 0.5f));

            // 顯示圖片在介面上
            // A reused cell releases the picture of its earlier load before showing the new one.
            if (WorksImage.sprite != null)
            {
                Destroy(WorksImage.sprite.texture);
                Destroy(WorksImage.sprite);
            }
            WorksImage.sprite = NewSprite;
            WWWPic.Dispose();
            WWWPic = null;
        }
    }
}
