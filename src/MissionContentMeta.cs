/*
 * Loads text rows keyed by TextId into a static dictionary; Get returns null for an unknown id or
 * when the table is not loaded.
 */
using System;
using System.Collections.Generic;

public class MissionContentMeta : MetaDataBase
{
    public int TextId;
    public String TextContent;

    static Dictionary<int, MissionContentMeta> s_dict;

    public static void Reload(String path)
    {
        s_dict = LoadTextTable<MissionContentMeta>(path);
    }

    public static MissionContentMeta Get(int id)
    {
        MissionContentMeta t = null;
        if (s_dict != null)
            s_dict.TryGetValue(id, out t);
        return t;
    }

    public static IEnumerable<MissionContentMeta> GetAll()
    {
        return s_dict.Values;
    }

    public override int LoadText(string line)
    {
        var arr = line.Split('\t');
        int i = 1;//index 为1的数据使用时忽略

        TextId = int.Parse(arr[i++]);
        // The text is the raw cell content, so it cannot contain a tab; any cells after it are
        // ignored.
        TextContent = arr[i++];

        return TextId;
    }

}
