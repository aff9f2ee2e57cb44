/*
 * Loads series reward rows keyed by MissionSeriesId. Get returns null for an unknown id or when
 * the table did not load, and GetAll needs a loaded table.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public class MissionSeriesMeta : MetaDataBase
{
    public int MissionSeriesId;
    public int SeriesDiamondNum;
    public int SeriesCashNum;
    public int SeriesPowerNum;
    public int[] SeriesFurnitureId;

    static Dictionary<int, MissionSeriesMeta> s_dict;

    public static void Reload(String path)
    {
        s_dict = LoadTextTable<MissionSeriesMeta>(path);
    }

    public static MissionSeriesMeta Get(int id)
    {
        MissionSeriesMeta t = null;
        if (s_dict != null)
            s_dict.TryGetValue(id, out t);
        return t;
    }

    public static IEnumerable<MissionSeriesMeta> GetAll()
    {
        return s_dict.Values;
    }

    public override int LoadText(string line)
    {
        var arr = line.Split('\t');
        int i = 1;//index 为1的数据使用时忽略

        MissionSeriesId = int.Parse(arr[i++]);
        SeriesDiamondNum = int.Parse(arr[i++]);
        SeriesCashNum = int.Parse(arr[i++]);
        SeriesPowerNum = int.Parse(arr[i++]);
        // One comma-separated cell gives the furniture id array, e.g. "4,7" gives {4, 7}; the cell
        // must hold at least one integer or the whole table fails to load.
        SeriesFurnitureId = arr[i++].Split(',').Select(int.Parse).ToArray();

        return MissionSeriesId;
    }

}
