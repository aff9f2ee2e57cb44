/*
 * Fills a history row for a mission in a votable series. Init lays out one icon per series
 * mission, ordered by start date. Missions starting no later than this one are marked finished or
 * unfinished, later ones are marked next, and the row shows how many were reached over the series
 * size. Once Init has run, Update stretches two line images between the icons every frame: the
 * finished line spans the reached icons and the unfinished line spans the rest. LoadSiteImage,
 * started by the caller after Init, fetches the site picture as the single votable row does.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Calvolor.UI;
using System.Linq;
using FullSerializer;

/// <summary>
/// 歷史 - 可投票系列的 Cell
/// </summary>
public class MissionHistoryVotingSeriesCell : MissionHistoryCellBase
{
    #region Basic
    [SerializeField] private Image SiteImage;
    [SerializeField] private GameObject IconPrefab;
    [SerializeField] private RectTransform IconParent;
    [SerializeField] private RectTransform LineUnfinish;
    [SerializeField] private RectTransform LineFinish;
    [SerializeField] private Text MissionNumber;
    [SerializeField] private Button SkipBtn;

    [SerializeField] private Sprite IconFinish;
    [SerializeField] private Sprite IconUnfinish;
    [SerializeField] private Sprite IconCurrent;
    [SerializeField] private Sprite IconNext;
    #endregion

    /// <summary>
    /// Holds each icon's rect in series order. Update indexes this list with CurrentNumber and
    /// AllNumber, so it must match the icons built by the last Init.
    /// </summary>
    private List<RectTransform> IconRtList = new List<RectTransform>();
    private MissionMeta MyMission;
    /// <summary>
    /// Set at the end of Init and never cleared, so Update does nothing before the first Init and
    /// runs on every frame after it.
    /// </summary>
    private bool IsInitFinish;
    private int AllNumber;
    /// <summary>
    /// Counts the series missions that start no later than this one, including this mission itself.
    /// </summary>
    private int CurrentNumber;

    public void Init(MissionMeta Mission)
    {
        MyMission = Mission;
        BaseInit(MyMission);

        // Sorting by start date makes both the child order and the IconRtList order follow the
        // series order.
        List<MissionMeta> MissionList = MissionMeta.GetAll().Where(Currnet => Currnet.MissionSeriesId == MyMission.MissionSeriesId)
                                                            .OrderBy(Currnet => Currnet.MissionStartDate).ToList();

        AllNumber = 0;
        CurrentNumber = 0;
        // Resets the counters and the list, and removes the icons of an earlier Init.
        IconRtList.Clear();
        // Destroy takes effect at the end of the frame, so the old icons stay children of
        // IconParent for the rest of this frame.
        foreach (Transform Child in IconParent) Destroy(Child.gameObject);

        foreach (MissionMeta MissionMeta in MissionList)
        {
            AllNumber++;
            GameObject Icon = Instantiate(IconPrefab, IconParent);
            Image IconImage = Icon.GetComponent<Image>();
            IconRtList.Add(IconImage.rectTransform);

            // Ties on start date count as reached. For example, with dates 1, 2 and 3 and this
            // mission on date 2, the first two icons get finished or unfinished sprites, the third
            // gets the next sprite, and the text reads 2/3.
            if( MissionMeta.MissionStartDate <= MyMission.MissionStartDate)
            {
                CurrentNumber++;
                if (IsMissionFinish(MissionMeta.MissionId)) IconImage.sprite = IconFinish;
                else IconImage.sprite = IconUnfinish;
            }
            else
            {
                IconImage.sprite = IconNext;
            }
        }

        // The flag is set only after IconRtList is filled, because Update reads from that list.
        IsInitFinish = true;
        MissionNumber.text = string.Format("{0}/{1}", CurrentNumber, AllNumber);

        SkipBtn.onClick.RemoveAllListeners();
        SkipBtn.onClick.AddListener(SkipToVote);
    }

    public IEnumerator LoadSiteImage()
    {
        string LocalPath = "SitePic/" + MyMission.MissionPic + ".png";
        string Url = BaseUrl + MyMission.MissionPic + ".png";

        // Uses the same cache-or-download steps as the single votable row; the result replaces
        // SiteImage's sprite.
        WWW WWWSitePic = WWWFileCache.LoadFromCacheOrDownload(Url, LocalPath);
        if (!WWWSitePic.isDone) yield return WWWSitePic;

        if (WWWSitePic.isDone)
        {
            WWWFileCache.SaveCache(LocalPath, WWWSitePic);

            Texture2D texture = WWWSitePic.texture;
            Sprite sp = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
            SiteImage.sprite = sp;

            WWWSitePic.Dispose();
            WWWSitePic = null;
        }
    }

    private void SkipToVote()
    {
    }

    void Update()
    {
        if(IsInitFinish)
        {
            // Each line end is an icon's local x plus half its width. With icons at x 0, 100 and
            // 200, a width of 40 and CurrentNumber 2, the finished line starts at 20 and is 100
            // wide, and the unfinished line starts at 120 and is 100 wide. Recomputing every frame
            // keeps the lines following the icons if the layout moves them.
            float FinishLineStart = IconRtList[0].localPosition.x + (IconRtList[0].sizeDelta.x / 2);
            float UnfinshLineStart = IconRtList[CurrentNumber - 1].localPosition.x + (IconRtList[CurrentNumber - 1].sizeDelta.x / 2);
            float LineEnd = IconRtList[AllNumber - 1].localPosition.x + (IconRtList[AllNumber - 1].sizeDelta.x / 2);

            LineFinish.localPosition = new Vector3(FinishLineStart, LineFinish.localPosition.y, LineFinish.localPosition.z);
            LineFinish.sizeDelta = new Vector2(UnfinshLineStart - FinishLineStart, LineFinish.sizeDelta.y);

            LineUnfinish.localPosition = new Vector3(UnfinshLineStart, LineUnfinish.localPosition.y, LineUnfinish.localPosition.z);
            LineUnfinish.sizeDelta = new Vector2(LineEnd - UnfinshLineStart, LineUnfinish.sizeDelta.y);
        }
    }

    #region Test Function
    #endregion
}
