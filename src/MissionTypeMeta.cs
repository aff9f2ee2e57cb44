/*
 * Loads mission type rows keyed by TypeId, each with a TargetNameId and a MissionIcon; Get returns
 * null for unknown ids.
 */
using System;
using System.Collections.Generic;

public class MissionTypeMeta : MetaDataBase
{
    public int TypeId;
    public int TargetNameId;
    public String MissionIcon;

    static Dictionary<int, MissionTypeMeta> s_dict;

    public static void Reload(String path)
    {
        s_dict = LoadTextTable<MissionTypeMeta>(path);
    }

    public static MissionTypeMeta Get(int id)
    {
        MissionTypeMeta t = null;
        if (s_dict != null)
            s_dict.TryGetValue(id, out t);
        return t;
    }

    public static IEnumerable<MissionTypeMeta> GetAll()
    {
        return s_dict.Values;
    }

    public override int LoadText(string line)
    {
        var arr = line.Split('\t');
        int i = 1;//index 为1的数据使用时忽略

        TypeId = int.Parse(arr[i++]);
        TargetNameId = int.Parse(arr[i++]);
        // MissionIcon is kept as raw text from column 3, with no parsing.
        MissionIcon = arr[i++];

        return TypeId;
    }

}
