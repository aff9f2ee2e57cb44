/*
 * Loads vote prize rows keyed by VotePrizeId. Each row holds two groups of three counts (the Star4
 * and Star5 fields), read from fixed cells after skipped column 0.
 */
using System;
using System.Collections.Generic;

public class VotePrizeMeta : MetaDataBase
{
    public int VotePrizeId;
    public int Star4DiamondNum;
    public int Star4CashNum;
    public int Star4PowerNum;
    public int Star5DiamondNum;
    public int Star5CashNum;
    public int Star5PowerNum;

    static Dictionary<int, VotePrizeMeta> s_dict;

    public static void Reload(String path)
    {
        s_dict = LoadTextTable<VotePrizeMeta>(path);
    }

    public static VotePrizeMeta Get(int id)
    {
        VotePrizeMeta t = null;
        if (s_dict != null)
            s_dict.TryGetValue(id, out t);
        return t;
    }

    public static IEnumerable<VotePrizeMeta> GetAll()
    {
        return s_dict.Values;
    }

    public override int LoadText(string line)
    {
        var arr = line.Split('\t');
        int i = 1;//index 为1的数据使用时忽略

        VotePrizeId = int.Parse(arr[i++]);
        Star4DiamondNum = int.Parse(arr[i++]);
        Star4CashNum = int.Parse(arr[i++]);
        Star4PowerNum = int.Parse(arr[i++]);
        Star5DiamondNum = int.Parse(arr[i++]);
        Star5CashNum = int.Parse(arr[i++]);
        // A row needs at least eight cells, since the last value read is in column 7.
        Star5PowerNum = int.Parse(arr[i++]);

        return VotePrizeId;
    }

}
