/*
 * Loads target names keyed by TargetId from tab-separated rows, skipping column 0; Get returns
 * null for a missing id.
 */
using System;
using System.Collections.Generic;

public class MissionTargetMeta : MetaDataBase
{
    public int TargetId;
    public string TargetName;

    static Dictionary<int, MissionTargetMeta> s_dict;

    public static void Reload(String path)
    {
        s_dict = LoadTextTable<MissionTargetMeta>(path);
    }

    public static MissionTargetMeta Get(int id)
    {
        MissionTargetMeta t = null;
        if (s_dict != null)
            s_dict.TryGetValue(id, out t);
        return t;
    }

    public static IEnumerable<MissionTargetMeta> GetAll()
    {
        return s_dict.Values;
    }

    public override int LoadText(string line)
    {
        var arr = line.Split('\t');
        int i = 1;//index 为1的数据使用时忽略

        TargetId = int.Parse(arr[i++]);
        // The name is the raw cell text; any columns after it are ignored.
        TargetName = arr[i++];

        return TargetId;
    }

}
