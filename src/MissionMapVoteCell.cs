/*
 * Fills one vote entry for a mission. Init sets the praise and name sprites by mission type,
 * writes the mission name, scene type and location texts, and binds the button. LoadSiteImage is a
 * coroutine that must run after Init, since it reads the stored mission's picture name. It fetches
 * the picture through WWWFileCache, builds a sprite and puts it in SiteImage.
 */
using LitJson;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class MissionMapVoteCell : MonoBehaviour
{
    [SerializeField]
    private string BaseUrl;
    [SerializeField]
    private Sprite PraiseDaily;
    [SerializeField]
    private Sprite PraiseNormal;
    [SerializeField]
    private Sprite PraiseSeries;
    [SerializeField]
    private Sprite NameDaily;
    [SerializeField]
    private Sprite NameNormal;
    [SerializeField]
    private Sprite NameSeries;
    [SerializeField]
    private Image SiteImage;
    [SerializeField]
    private Image PraiseImage;
    [SerializeField]
    private Image NameImage;
    [SerializeField]
    private Text NameText;
    [SerializeField]
    private Text TypeText;
    [SerializeField]
    private Text SiteText;
    [SerializeField]
    private Button EventBtn;

    private MissionMeta MyMission = null;

    // **************************************************

    public void Init(MissionMeta Mission)
    {
        MyMission = Mission;

        // An unknown type id only logs and keeps the sprites already set.
        switch (MyMission.MissionTypeId)
        {
            case (int)MissionType.MISSION_DAILY:
                InitVoteCell(PraiseDaily, NameDaily);
                break;

            case (int)MissionType.MISSION_SERIES:
                InitVoteCell(PraiseSeries, NameSeries);
                break;

            case (int)MissionType.MISSION_NORMAL:
                InitVoteCell(PraiseNormal, NameNormal);
                break;

            default:
                Debug.Log("MissionTypeId Error!!!");
                break;
        }

        NameText.text = MissionContentMeta.Get(MyMission.MissionNameId).TextContent;
        TypeText.text = TextContentMeta.GetText(MyMission.SceneTypeId);
        SiteText.text = TextContentMeta.GetText(MyMission.MissionLocationId);
        EventBtn.onClick.RemoveAllListeners();
        EventBtn.onClick.AddListener(SkipToVote);
    }

    private void InitVoteCell(Sprite PraiseSprite, Sprite NameSprite)
    {
        PraiseImage.sprite = PraiseSprite;
        NameImage.sprite = NameSprite;
    }

    // **************************************************

    public IEnumerator LoadSiteImage()
    {
        // The same picture name forms both the cache path under SitePic and the download address
        // after BaseUrl, with ".png" added to each.
        var LocalPath = "SitePic/" + MyMission.MissionPic + ".png";
        var Url = BaseUrl + MyMission.MissionPic + ".png";
        WWW WWWSitePic = WWWFileCache.LoadFromCacheOrDownload(Url, LocalPath);

        if (!WWWSitePic.isDone)
        {
            // Yielding the WWW suspends the coroutine until Unity finishes the request. When
            // MissionMapVoteCtrl drives this coroutine, it passes the yielded value on to Unity.
            yield return WWWSitePic;
        }

        if (WWWSitePic.isDone)
        {
            WWWFileCache.SaveCache(LocalPath, WWWSitePic);

            var Tex = WWWSitePic.texture;
            // The sprite covers the whole texture with a centered pivot.
            var Spr = Sprite.Create(Tex, new Rect(0, 0, Tex.width, Tex.height), new Vector2(0.5f, 0.5f));
            // A reused cell releases the picture of its earlier load before showing the new one.
            if (SiteImage.sprite != null)
            {
                Destroy(SiteImage.sprite.texture);
                Destroy(SiteImage.sprite);
            }
            SiteImage.sprite = Spr;

            // Disposed only after its texture has been turned into the sprite.
            WWWSitePic.Dispose();
            WWWSitePic = null;
        }
    }

    // **************************************************

    private void SkipToVote()
    {

    }
}
