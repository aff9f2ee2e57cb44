/*
 * Fills a history row for a past mission that belongs to a series. It shows a finished or
 * unfinished icon and the mission's place in its series as a fraction, counted over every
 * MissionMeta that shares the series id. The button opens the same design popup as the
 * single-mission row.
 */
using UnityEngine;
using UnityEngine.UI;
using Calvolor.UI;
using System.Linq;
using FullSerializer;

/// <summary>
/// 歷史 - 過往系列的 cell
/// </summary>
public class MissionHistoryPastSeriesCell : MissionHistoryCellBase
{
    #region Basic
    [SerializeField] private Image StateIcon;
    [SerializeField] private Text MissionNumber;
    [SerializeField] private Button SkipBtn;

    [SerializeField] private Sprite IconFinish;
    [SerializeField] private Sprite IconUnfinish;
    #endregion

    private MissionMeta MyMission;

    public void Init(MissionMeta Mission)
    {
        MyMission = Mission;
        BaseInit(MyMission);

        if (IsMissionFinish(MyMission.MissionId))
            StateIcon.sprite = IconFinish;
        else
            StateIcon.sprite = IconUnfinish;

        // Missions of the series starting no later than this one over the series size, e.g. the
        // second of three shows "2/3".
        var SeriesList = MissionMeta.GetAll().Where(Currnet => Currnet.MissionSeriesId == MyMission.MissionSeriesId);
        // Both counts run the filtered query again, and ties on start date count in full. For
        // example, in a series dated 1, 2 and 2, both missions dated 2 show 3/3.
        MissionNumber.text = string.Format("{0}/{1}", SeriesList.Count(Currnet => Currnet.MissionStartDate <= MyMission.MissionStartDate), SeriesList.Count());

        // Replacing rather than adding the listener keeps a reused row at one popup per click.
        SkipBtn.onClick.RemoveAllListeners();
        SkipBtn.onClick.AddListener(SkipToTopDesign);
    }

    private void SkipToTopDesign()
    {
        PopupTopDesignMgr PopupPanel = gameObject.GetComponentInParent<MainUI>().ShowPopupPanel<PopupTopDesignMgr>();
        PopupPanel.Init(MyMission);
    }

    #region Test Function
    #endregion
}
