/*
 * Loads mission prize rows keyed by MissionPrizeId into a static dictionary; Get returns null for
 * unknown ids or an unloaded table.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public class MissionPrizeMeta : MetaDataBase
{
    public int MissionPrizeId;
    public int DiamondNum;
    public int CashNum;
    public int PowerNum;
    public int[] FurnitureId;

    static Dictionary<int, MissionPrizeMeta> s_dict;

    public static void Reload(String path)
    {
        s_dict = LoadTextTable<MissionPrizeMeta>(path);
    }

    public static MissionPrizeMeta Get(int id)
    {
        MissionPrizeMeta t = null;
        if (s_dict != null)
            s_dict.TryGetValue(id, out t);
        return t;
    }

    public static IEnumerable<MissionPrizeMeta> GetAll()
    {
        return s_dict.Values;
    }

    public override int LoadText(string line)
    {
        var arr = line.Split('\t');
        int i = 1;//index 为1的数据使用时忽略

        MissionPrizeId = int.Parse(arr[i++]);
        DiamondNum = int.Parse(arr[i++]);
        CashNum = int.Parse(arr[i++]);
        PowerNum = int.Parse(arr[i++]);
        // Unlike the level prize table, furniture ids share one comma-separated cell of any
        // length: "0" gives {0}, while an empty cell makes the load fail.
        FurnitureId = arr[i++].Split(',').Select(int.Parse).ToArray();

        return MissionPrizeId;
    }

}
