/*
 * Holds the mission table, one row per MissionId, read by fixed column position from tab-separated
 * cells. Several cells hold comma-separated integer lists, and five fixed condition pairs sit in
 * the middle of the row. A row therefore needs at least 34 cells, with column 0 skipped. Get
 * returns null for a missing id, and GetAll needs a table that has loaded.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public class MissionMeta : MetaDataBase
{
    public int MissionId;
    public int MissionTypeId;
    public int MissionSeriesId;
    public string MissionScene;
    public int MissionNameId;
    public int MissionBriefId;
    public string MissionPic;
    public int MissionLocationId;
    public int[] Location;
    public int SceneTypeId;
    public int MissionStartDate;
    public int MissionStartTime;
    public int MissionEndTime;
    /// <summary>
    /// MissionHistoryMgr reads VoteStartDate as yyyymmdd, VoteStartTime as seconds after that UTC
    /// midnight, and VoteEndTime as the window length in seconds.
    /// </summary>
    public int VoteStartDate;
    public int VoteStartTime;
    public int VoteEndTime;
    public int TargetId;
    public MissionCondition[] Condition;
    public int ConsumePower;
    public int MissionPrizeId;
    public int VotePrizeId;
    public int Vote4StarId;
    public int Vote5StarId;
    public int OrderBy;

    /// <summary>
    /// Each condition is read from a number cell followed by a comma-separated id cell.
    /// </summary>
    public struct MissionCondition
    {
        public int ConditionNum;
        public int[] ConditionId;
    }

    static Dictionary<int, MissionMeta> s_dict;

    public static void Reload(String path)
    {
        s_dict = LoadTextTable<MissionMeta>(path);
    }

    public static MissionMeta Get(int id)
    {
        MissionMeta t = null;
        if (s_dict != null)
            s_dict.TryGetValue(id, out t);
        return t;
    }

    public static IEnumerable<MissionMeta> GetAll()
    {
        return s_dict.Values;
    }

    public override int LoadText(string line)
    {
        var arr = line.Split('\t');
        int i = 1;//index 为1的数据使用时忽略

        MissionId = int.Parse(arr[i++]);
        MissionTypeId = int.Parse(arr[i++]);
        MissionSeriesId = int.Parse(arr[i++]);
        MissionScene = arr[i++];
        MissionNameId = int.Parse(arr[i++]);
        MissionBriefId = int.Parse(arr[i++]);
        MissionPic = arr[i++];
        MissionLocationId = int.Parse(arr[i++]);
        // The cell must hold at least one integer: "3,5" gives {3, 5}, but an empty cell splits
        // into one empty string, int.Parse throws, and the whole table fails to load.
        Location = arr[i++].Split(',').Select(int.Parse).ToArray();
        SceneTypeId = int.Parse(arr[i++]);
        MissionStartDate = int.Parse(arr[i++]);
        MissionStartTime = int.Parse(arr[i++]);
        MissionEndTime = int.Parse(arr[i++]);
        VoteStartDate = int.Parse(arr[i++]);
        VoteStartTime = int.Parse(arr[i++]);
        VoteEndTime = int.Parse(arr[i++]);
        TargetId = int.Parse(arr[i++]);
        // There are always exactly five conditions, so ten cells are consumed whatever they
        // contain.
        Condition = new MissionCondition[5];
        for (int j = 0; j < Condition.Length; j++)
        {
            Condition[j].ConditionNum = int.Parse(arr[i++]);
            Condition[j].ConditionId = arr[i++].Split(',').Select(int.Parse).ToArray();
        }
        ConsumePower = int.Parse(arr[i++]);
        MissionPrizeId = int.Parse(arr[i++]);
        VotePrizeId = int.Parse(arr[i++]);
        Vote4StarId = int.Parse(arr[i++]);
        Vote5StarId = int.Parse(arr[i++]);
        OrderBy = int.Parse(arr[i++]);
        return MissionId;
    }

}
