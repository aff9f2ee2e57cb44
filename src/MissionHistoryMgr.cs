/*
 * Fills a scrolling list with the missions whose vote has begun, most recent vote date first. Init
 * filters and sorts the rows and passes them to InitUILoop. CreateCellFunc then builds each cell,
 * choosing one of four prefabs by whether voting is open now and whether the mission is a series.
 * GetCellScript reuses the given cell when it already has the wanted component, and otherwise
 * replaces it with a new instance.
 */
using System;
using System.Linq;
using UnityEngine;

public class MissionHistoryMgr : UILoop<MissionMeta>
{
    [SerializeField]
    GameObject VotingPrefab;
    [SerializeField]
    GameObject VotingSeriesPrefab;
    [SerializeField]
    GameObject PastPrefab;
    [SerializeField]
    GameObject PastSeriesPrefab;
    private void OnEnable()
    {
    }

    void OnDisable()
    {

    }

    public void Init()
    {
        //顺序为按照任务时间从近到远，async后按照missionType和MissionId
        var list = MissionMeta.GetAll().Where((Currnet) =>
        {
            return IsVoteStart(Currnet);
        }).OrderBy((Currnet) => { return -Currnet.VoteStartDate; })
        .ThenBy((Currnet) => { return Currnet.MissionTypeId; })
        .ThenBy((Currnet) => { return Currnet.MissionId; }).ToList();

        InitUILoop(list);
    }
    protected override RectTransform CreateCellFunc(MissionMeta CellData,  RectTransform LowCellRt)
    {
        RectTransform NewCellRt = null;
        // Series missions use the series prefabs; every other type uses the single prefabs.
        if (IsVoteNow(CellData))
        {
            if (CellData.MissionTypeId == (int)MissionType.MISSION_SERIES)
            {
                MissionHistoryVotingSeriesCell NewCell = GetCellScript<MissionHistoryVotingSeriesCell>(LowCellRt, ref NewCellRt, VotingSeriesPrefab);
                NewCell.Init(CellData);
            }
            else
            {
                MissionHistoryVotingCell NewCell = GetCellScript<MissionHistoryVotingCell>(LowCellRt, ref NewCellRt, VotingPrefab);
                NewCell.Init(CellData);
            }
        }
        else
        {
            if (CellData.MissionTypeId == (int)MissionType.MISSION_SERIES)
            {
                MissionHistoryPastSeriesCell NewCell = GetCellScript<MissionHistoryPastSeriesCell>(LowCellRt, ref NewCellRt, PastSeriesPrefab);
                NewCell.Init(CellData);
            }
            else
            {
                MissionHistoryPastCell NewCell = GetCellScript<MissionHistoryPastCell>(LowCellRt, ref NewCellRt, PastPrefab);
                NewCell.Init(CellData);
            }
        }
        return NewCellRt;
    }

    /// <summary>
    /// LowCellRt may be null. A cell without a V component is destroyed immediately and a fresh
    /// prefab instance replaces it; the instance is returned through NewCellRt.
    /// </summary>
    V GetCellScript<V>(RectTransform LowCellRt,ref RectTransform NewCellRt,GameObject CellPrefab)
    {
        V NewCell;
        if (LowCellRt != null)
        {
            NewCell = LowCellRt.GetComponent<V>();
            if (NewCell != null)
            {
                NewCellRt = LowCellRt;
            }
            else
            {
                UnityEngine.Object.DestroyImmediate(LowCellRt.gameObject);
                NewCellRt = GameObject.Instantiate(CellPrefab).GetComponent<RectTransform>();
                NewCell = NewCellRt.GetComponent<V>();
            }
        }
        else
        {
            NewCellRt = GameObject.Instantiate(CellPrefab).GetComponent<RectTransform>();
            NewCell = NewCellRt.GetComponent<V>();
        }
        return NewCell;
    }

    bool IsVoteStart(MissionMeta Mission)
    {
        // VoteStartDate is a yyyymmdd integer split by division: /10000 gives the year, %10000/100
        // the month and %100 the day. A value that is not a valid date makes the DateTime
        // constructor throw.
        int Year = Mission.VoteStartDate / 10000;
        int Month = Mission.VoteStartDate % 10000 / 100;
        int Day = Mission.VoteStartDate % 100;
        var VoteStartTime = new DateTime(Year, Month, Day, 0, 0, 0, DateTimeKind.Utc);
        // VoteStartTime is a number of seconds after that UTC midnight, so 3600 puts the start at
        // 01:00 UTC.
        VoteStartTime = VoteStartTime.AddSeconds(Mission.VoteStartTime);
        if (VoteStartTime <= DateTime.UtcNow)
        {
            return true;
        }
        return false;
    }
    bool IsVoteNow(MissionMeta Mission)
    {
        int Year = Mission.VoteStartDate / 10000;
        int Month = Mission.VoteStartDate % 10000 / 100;
        int Day = Mission.VoteStartDate % 100;
        var VoteStartTime = new DateTime(Year, Month, Day, 0, 0, 0, DateTimeKind.Utc);
        VoteStartTime = VoteStartTime.AddSeconds(Mission.VoteStartTime);
        // VoteEndTime is a length in seconds counted from the start, not from midnight. With
        // VoteStartTime 3600 and VoteEndTime 86400, the window runs from 01:00 UTC to 01:00 UTC
        // the next day, and both ends are included.
        var VoteEndTime = new DateTime(Year, Month, Day, 0, 0, 0, DateTimeKind.Utc);
        VoteEndTime = VoteEndTime.AddSeconds(Mission.VoteStartTime + Mission.VoteEndTime);
        if (VoteStartTime <= DateTime.UtcNow && VoteEndTime >= DateTime.UtcNow)
        {
            return true;
        }
        return false;
    }
}
