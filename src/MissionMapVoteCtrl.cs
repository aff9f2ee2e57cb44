/*
 * Fills the vote list with missions whose vote window covers the current UTC time, ordered by type
 * and then id. Init resets the list's scroll x and starts InitCell. InitCell reuses existing cells
 * by index and adds cells as needed. It waits for each cell's picture before moving on, and at the
 * end destroys the cells past the end of the list.
 */
using LitJson;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class MissionMapVoteCtrl : MonoBehaviour
{
    // **************************************************

    [SerializeField]
    private GameObject VoteCellPrefab;
    [SerializeField]
    private RectTransform ParentRt;

    // **************************************************

    public void Init()
    {
        // Scroll x goes back to 0 so that the refreshed list shows from its first cell.
        ParentRt.localPosition = new Vector3(0, ParentRt.localPosition.y, ParentRt.localPosition.z);

        var VoteMissionList = (from Currnet
                              in MissionMeta.GetAll()
                              where IsVoteStart(Currnet)
                              orderby Currnet.MissionTypeId, Currnet.MissionId
                              select Currnet).ToList<MissionMeta>();

        StartCoroutine(InitCell(VoteMissionList));
    }

    // **************************************************

    private bool IsVoteStart(MissionMeta Mission)
    {
        // Uses the same packed-date scheme as the mission window. VoteStartDate holds year, month
        // and day as digits, VoteStartTime is seconds into that day, and VoteEndTime is a length
        // from there, with both ends inclusive.
        var Year = Mission.VoteStartDate / 10000;
        var Month = Mission.VoteStartDate % 10000 / 100;
        var Day = Mission.VoteStartDate % 100;
        var VoteStartTime = new DateTime(Year, Month, Day);
        VoteStartTime = VoteStartTime.AddSeconds(Mission.VoteStartTime);
        var VoteEndTime = new DateTime(Year, Month, Day);
        VoteEndTime = VoteEndTime.AddSeconds(Mission.VoteStartTime + Mission.VoteEndTime);

        if (DateTime.UtcNow >= VoteStartTime && DateTime.UtcNow <= VoteEndTime)
        {
            return true;
        }

        return false;
    }

    // **************************************************

    private IEnumerator InitCell(List<MissionMeta> VoteMissionList)
    {
        // Read before any cell is added, so cleanup only covers children that already existed.
        // Example: 5 children and 3 missions reuse children 0 to 2 and destroy 3 and 4. 2 children
        // and 4 missions reuse both, add 2 and destroy none.
        var ChildNum = ParentRt.childCount;
        var i = 0;

        for (i = 0; i < VoteMissionList.Count; i++)
        {
            GameObject VoteCell;
            if (i < ChildNum)
            {
                VoteCell = ParentRt.GetChild(i).gameObject;
            }
            else
            {
                VoteCell = Instantiate(VoteCellPrefab, ParentRt);
            }
            var VoteCellScript = VoteCell.GetComponent<MissionMapVoteCell>();
            VoteCellScript.Init(VoteMissionList[i]);

            // Driving the cell's coroutine with MoveNext inside this one makes the images load one
            // at a time, in list order.
            var LoadRoutine = VoteCellScript.LoadSiteImage();
            while (LoadRoutine.MoveNext())
            {
                yield return LoadRoutine.Current;
            }
        }

        // After the loop, i equals the list count. Children from there up to ChildNum are gathered
        // first and destroyed afterwards.
        var CellRtList = new List<GameObject>();
        while (i < ChildNum)
        {
            CellRtList.Add(ParentRt.GetChild(i).gameObject);
            i += 1;
        }
        for (int j = 0; j < CellRtList.Count; j++)
        {
            Destroy(CellRtList[j]);
        }
    }
}
