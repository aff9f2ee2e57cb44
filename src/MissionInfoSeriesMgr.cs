/*
 * Shows the progress and shared prize of the mission series that a chosen mission belongs to. Init
 * stores the mission, then fills the icon strip through SeriesProgress and the prize cells and
 * page markers through SeriesPrizeList. SeriesProgress must run first, because it fills
 * IconRtList, CurrentNumber and AllNumber, which Update reads every frame to redraw the two
 * progress lines. Update does nothing until SeriesPrizeList has set PageLongRt; after that it
 * moves the long page marker to follow the prize row's scroll. A mission counts as finished when
 * any of the player's works carries its mission id.
 */
using LitJson;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class MissionInfoSeriesMgr : MissionInfoBase
{
    // **************************************************

    [SerializeField]
    private Text TypeText;
    [SerializeField]
    private GameObject IconPrefab;
    [SerializeField]
    private RectTransform IconParent;
    [SerializeField]
    private RectTransform LineUnfinish;
    [SerializeField]
    private RectTransform LineFinish;
    [SerializeField]
    private Text SeriesPrizeText;
    [SerializeField]
    private Text SeriesPrizeInfo;
    [SerializeField]
    private RectTransform SeriesPrizeCellParent;
    [SerializeField]
    private GameObject SeriesPrizePrefab;
    [SerializeField]
    private GameObject SeriesFurniturePrizePrefab;
    [SerializeField]
    private RectTransform Scrollbar;
    [SerializeField]
    private GameObject PageLongPrefab;
    [SerializeField]
    private GameObject PageShortPrefab;

    [SerializeField]
    private Sprite IconFinish;
    [SerializeField]
    private Sprite IconUnfinish;
    [SerializeField]
    private Sprite IconCurrent;
    [SerializeField]
    private Sprite IconNext;

    private MissionMeta MyMission = null;
    /// <summary>
    /// The long page marker. It stays null until SeriesPrizeList runs, which keeps Update idle
    /// before Init.
    /// </summary>
    private RectTransform PageLongRt = null;
    /// <summary>
    /// Width of one prize cell, read from the prefab. Update divides the prize row's x offset by it
    /// to get a page index.
    /// </summary>
    private float CellWidth = 0;
    /// <summary>
    /// Number of missions in the series, which is also the number of icons made.
    /// </summary>
    private int AllNumber = 0;
    /// <summary>
    /// How many series missions start on or before the shown mission, so icons 1 to CurrentNumber
    /// count as reached.
    /// </summary>
    private int CurrentNumber = 0;
    /// <summary>
    /// Icon transforms in series order. The line layout reads the first one, the CurrentNumber-th
    /// one and the last one.
    /// </summary>
    private List<RectTransform> IconRtList = new List<RectTransform>();

    // **************************************************

    public void Init(MissionMeta Mission, bool IsFinish)
    {
        MyMission = Mission;
        BaseInit(MyMission, IsFinish);

        CleanCell(IconParent);
        CleanCell(SeriesPrizeCellParent);
        CleanCell(Scrollbar);
        // Scroll x goes back to 0 so that the page index computed in Update starts at the first
        // prize.
        SeriesPrizeCellParent.localPosition = new Vector3(0, SeriesPrizeCellParent.localPosition.y, SeriesPrizeCellParent.localPosition.z);
        CellWidth = SeriesPrizePrefab.GetComponent<RectTransform>().sizeDelta.x;

        // Every mission sharing this series id, ordered by start date, so the icon order is
        // chronological.
        var SeriesList = from Currnet
                         in MissionMeta.GetAll()
                         where Currnet.MissionSeriesId == MyMission.MissionSeriesId
                         orderby Currnet.MissionStartDate
                         select Currnet;

        SeriesProgress(SeriesList);

        var SeriesData = MissionSeriesMeta.Get(MyMission.MissionSeriesId);
        SeriesPrizeList(SeriesData);
    }

    private void SeriesProgress(IEnumerable SeriesList)
    {
        AllNumber = 0;
        CurrentNumber = 0;
        // Stays true only if every mission starting before the shown one is finished. The shown
        // mission being unfinished does not clear it.
        var FinishFlag = true;
        IconRtList.Clear();

        foreach (MissionMeta Current in SeriesList)
        {
            AllNumber += 1;
            var IconPrefabClone = Instantiate(IconPrefab, IconParent);
            var ImageControl = IconPrefabClone.GetComponent<Image>();
            IconRtList.Add(ImageControl.rectTransform);
            // Missions are classed by start date against the shown mission. Earlier ones show
            // finished or unfinished, those with the same date show finished or current, and later
            // ones show next.
            if (Current.MissionStartDate < MyMission.MissionStartDate)
            {
                CurrentNumber += 1;
                if (IsMissionFinish(Current.MissionId))
                {
                    ImageControl.sprite = IconFinish;
                }
                else
                {
                    ImageControl.sprite = IconUnfinish;
                    FinishFlag = false;
                }
            }
            else if (Current.MissionStartDate == MyMission.MissionStartDate)
            {
                CurrentNumber += 1;
                if (IsMissionFinish(Current.MissionId))
                {
                    ImageControl.sprite = IconFinish;
                }
                else
                {
                    ImageControl.sprite = IconCurrent;
                }
            }
            else
            {
                ImageControl.sprite = IconNext;
            }
        }

        // Each point is an icon's x plus half its width. Example: icons at x 0, 100 and 200 with
        // width 40 and CurrentNumber 2 give 20, 120 and 220. LineFinish then sits at 20 with width
        // 100, and LineUnfinish sits at 120 with width 100. This needs at least one icon and a
        // CurrentNumber of at least 1.
        var FinishLineStart = IconRtList[0].localPosition.x + IconRtList[0].sizeDelta.x / 2;
        var LineMiddlePos = IconRtList[CurrentNumber - 1].localPosition.x + IconRtList[CurrentNumber - 1].sizeDelta.x / 2;
        var LineEnd = IconRtList[AllNumber - 1].localPosition.x + IconRtList[AllNumber - 1].sizeDelta.x / 2;

        LineFinish.localPosition = new Vector3(FinishLineStart, LineFinish.localPosition.y, LineFinish.localPosition.z);
        LineFinish.sizeDelta = new Vector2(LineMiddlePos - FinishLineStart, LineFinish.sizeDelta.y);

        LineUnfinish.localPosition = new Vector3(LineMiddlePos, LineUnfinish.localPosition.y, LineUnfinish.localPosition.z);
        LineUnfinish.sizeDelta = new Vector2(LineEnd - LineMiddlePos, LineUnfinish.sizeDelta.y);

        // The counter reads reached over total, for example "2/3" for the case above.
        TypeText.text = string.Format("{0}/{1}", CurrentNumber, AllNumber);

        if (FinishFlag)
        {
            SeriesPrizeInfo.text = TextContentMeta.GetText(6075);
        }
        else
        {
            SeriesPrizeInfo.text = TextContentMeta.GetText(6076);
        }
    }

    private void SeriesPrizeList(MissionSeriesMeta MissionSeries)
    {
        // The total worth shown sums each furniture's PriceDiamond, or its PriceDollar when
        // PriceDiamond is 0, and then adds the diamond and cash amounts.
        var MissionWorth = 0.0f;
        var CellNumber = 0;

        // Diamond and cash cells appear only for nonzero amounts. CellNumber counts every cell
        // made, furniture included.
        if (MissionSeries.SeriesDiamondNum != 0)
        {
            var PrizeCell = Instantiate(SeriesPrizePrefab, SeriesPrizeCellParent).GetComponent<MissionInfoPrizeCell>();
            PrizeCell.Init("Diamond", 0, MissionSeries.SeriesDiamondNum);
            CellNumber += 1;
        }

        if (MissionSeries.SeriesCashNum != 0)
        {
            var PrizeCell = Instantiate(SeriesPrizePrefab, SeriesPrizeCellParent).GetComponent<MissionInfoPrizeCell>();
            PrizeCell.Init("Cash", 0, MissionSeries.SeriesCashNum);
            CellNumber += 1;
        }

        foreach (int FurnitureId in MissionSeries.SeriesFurnitureId)
        {
            var PrizeCell = Instantiate(SeriesFurniturePrizePrefab, SeriesPrizeCellParent).GetComponent<MissionInfoFurniturePrizeCell>();
            PrizeCell.Init(FurnitureId, 0);
            CellNumber += 1;

            if (FurnitureMeta.Get(FurnitureId).PriceDiamond != 0)
            {
                MissionWorth += FurnitureMeta.Get(FurnitureId).PriceDiamond;
            }
            else
            {
                MissionWorth += FurnitureMeta.Get(FurnitureId).PriceDollar;
            }
        }

        // Example: 50 diamonds, 100 cash and one furniture with PriceDiamond 0 and PriceDollar 30
        // give 180.
        MissionWorth += MissionSeries.SeriesDiamondNum + MissionSeries.SeriesCashNum;

        SeriesPrizeText.text = MissionWorth.ToString() + TextContentMeta.GetText(6074);
        // One long marker plus CellNumber - 1 short ones gives one marker per prize cell. With no
        // cells there is still the long one.
        PageLongRt = Instantiate(PageLongPrefab, Scrollbar).GetComponent<RectTransform>();
        for (int i = 1; i < CellNumber; i++)
        {
            Instantiate(PageShortPrefab, Scrollbar);
        }
    }

    /// <summary>
    /// Scans all of the player's works on each call, and SeriesProgress calls it for every earlier
    /// or same-date series mission.
    /// </summary>
    private bool IsMissionFinish(int MissionId)
    {
        var DesignList = PlayerData.Instance.GetWorksAll();
        foreach (DesignBean Current in DesignList)
        {
            if (Current.missionId == MissionId)
            {
                return true;
            }
        }
        return false;
    }

    private void Update()
    {
        if (PageLongRt != null)
        {
            // The division runs before the negation. Example: prize row at x -250 with CellWidth
            // 100 gives -250 / 100, which truncates to -2, so CurrentPage is 2 and the long marker
            // moves to sibling index 2.
            var CurrentPage = 0 - (int)SeriesPrizeCellParent.localPosition.x / (int)CellWidth;
            PageLongRt.SetSiblingIndex(CurrentPage);

            // Same line layout as in SeriesProgress, redone each frame so the lines follow the
            // icons' current positions rather than those read during Init.
            var FinishLineStart = IconRtList[0].localPosition.x + IconRtList[0].sizeDelta.x / 2;
            var LineMiddlePos = IconRtList[CurrentNumber - 1].localPosition.x + IconRtList[CurrentNumber - 1].sizeDelta.x / 2;
            var LineEnd = IconRtList[AllNumber - 1].localPosition.x + IconRtList[AllNumber - 1].sizeDelta.x / 2;

            LineFinish.localPosition = new Vector3(FinishLineStart, LineFinish.localPosition.y, LineFinish.localPosition.z);
            LineFinish.sizeDelta = new Vector2(LineMiddlePos - FinishLineStart, LineFinish.sizeDelta.y);

            LineUnfinish.localPosition = new Vector3(LineMiddlePos, LineUnfinish.localPosition.y, LineUnfinish.localPosition.z);
            LineUnfinish.sizeDelta = new Vector2(LineEnd - LineMiddlePos, LineUnfinish.sizeDelta.y);
        }
    }
}
