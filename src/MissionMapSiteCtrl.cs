/*
 * Places labels on the map for up to five missions whose run window covers the current UTC time,
 * taken in order of type and then id. Init destroys the old labels and places a finished or
 * unfinished prefab at each mission's Location. It passes each label its finish state and a
 * running count of unfinished missions, then binds the history button to open MissionHistoryMgr.
 */
using LitJson;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class MissionMapSiteCtrl : MonoBehaviour
{
    // **************************************************

    [SerializeField]
    private GameObject MissionPrefab;
    [SerializeField]
    private GameObject MissionFinishPrefab;
    [SerializeField]
    private RectTransform MapRt;
    [SerializeField]
    private Button HistoryBtn;

    // **************************************************

    public void Init()
    {
        var MissionList = from Currnet
                          in MissionMeta.GetAll()
                          where IsMissionStart(Currnet)
                          orderby Currnet.MissionTypeId, Currnet.MissionId
                          select Currnet;
        // Keeps the first five missions after sorting. Fewer are shown when fewer are active.
        var TakeMissionList = MissionList.Take(5);

        var RemoveRectTransformList = new List<RectTransform>();
        foreach (RectTransform Current in MapRt)
        {
            RemoveRectTransformList.Add(Current);
        }
        for (int i = 0; i < RemoveRectTransformList.Count; i++)
        {
            Destroy(RemoveRectTransformList[i].gameObject);
        }

        // Counts the unfinished missions across the loop, so the first one gets 1.
        var MissionNumber = 0;
        foreach (MissionMeta Current in TakeMissionList)
        {
            GameObject LabelPrefab;
            var FinishFlag = IsMissionFinish(Current.MissionId);

            if (FinishFlag)
            {
                LabelPrefab = MissionFinishPrefab;
            }
            else
            {
                LabelPrefab = MissionPrefab;
                // Finished labels are passed the count of unfinished labels placed before them,
                // which is 0 when there are none.
                MissionNumber += 1;
            }
            var LabelClone = Instantiate(LabelPrefab, MapRt);
            var LabelCloneRt = LabelClone.GetComponent<RectTransform>();
            // Location gives x directly, while y is shifted down by half the map's height.
            // Example: Location (120, 300) on a map 800 high gives (120, -100).
            LabelCloneRt.localPosition = new Vector3(Current.Location[0], Current.Location[1] - MapRt.sizeDelta.y / 2, 0);

            LabelClone.GetComponent<MissionMapLabelCtrl>().Init(Current, FinishFlag, MissionNumber);
        }

        HistoryBtn.onClick.RemoveAllListeners();
        HistoryBtn.onClick.AddListener(SkipToMissionHistory);
    }

    private bool IsMissionStart(MissionMeta Mission)
    {
        // MissionStartDate is packed as year times 10000 plus month times 100 plus day, and
        // division and remainder take it apart. DateTime throws when the month or day is out of
        // range.
        var Year = Mission.MissionStartDate / 10000;
        var Month = Mission.MissionStartDate % 10000 / 100;
        var Day = Mission.MissionStartDate % 100;
        var MissionStartTime = new DateTime(Year, Month, Day);
        // MissionStartTime is seconds after midnight of that date. MissionEndTime is a length in
        // seconds counted from that start, not a time of day.
        MissionStartTime = MissionStartTime.AddSeconds(Mission.MissionStartTime);
        var MissionEndTime = new DateTime(Year, Month, Day);
        MissionEndTime = MissionEndTime.AddSeconds(Mission.MissionStartTime + Mission.MissionEndTime);

        // Both ends are inclusive, and the times are compared with UtcNow, so they are read as
        // UTC.
        if (DateTime.UtcNow >= MissionStartTime && DateTime.UtcNow <= MissionEndTime)
        {
            return true;
        }

        return false;
    }

    private bool IsMissionFinish(int MissionId)
    {
        // Finished means that any of the player's works carries this mission id.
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

    // **************************************************

    private void SkipToMissionHistory()
    {
        MissionHistoryMgr HistoryMgr = gameObject.GetComponentInParent<MainUI>().ShowPanel<MissionHistoryMgr>();
        HistoryMgr.Init();
    }
}
