/*
 * Loads reward rows keyed by RewardDiamond, the first cell read after skipped column 0.
 */
using System;
using System.Collections.Generic;

public class NoticeFirstRechargeMeta : MetaDataBase
{
    public int RewardDiamond;
    public int RewardCash;
    public int RewardPower;
    public int[] RewardFurniture;

    static Dictionary<int, NoticeFirstRechargeMeta> s_dict;

    public static void Reload(String path)
    {
        s_dict = LoadTextTable<NoticeFirstRechargeMeta>(path);
    }

    public static NoticeFirstRechargeMeta Get(int id)
    {
        NoticeFirstRechargeMeta t = null;
        if (s_dict != null)
            s_dict.TryGetValue(id, out t);
        return t;
    }

    public static IEnumerable<NoticeFirstRechargeMeta> GetAll()
    {
        return s_dict.Values;
    }

    public override int LoadText(string line)
    {
        var arr = line.Split('\t');
        int i = 1;//index 为1的数据使用时忽略

        RewardDiamond = int.Parse(arr[i++]);
        RewardCash = int.Parse(arr[i++]);
        RewardPower = int.Parse(arr[i++]);
        // Five separate furniture cells follow the three counts, so a row needs at least nine
        // cells.
        RewardFurniture = new int[5];
        for (int index = 0; index < RewardFurniture.Length; index++)
        {
            RewardFurniture[index] = int.Parse(arr[i++]);
        }

        // Because the diamond amount is the key, two rows with the same RewardDiamond make Add
        // throw, and the whole table load returns null.
        return RewardDiamond;
    }

}
