/*
 * Loads text rows keyed by TextId and offers GetText, a lookup that returns an empty string
 * instead of null.
 */
using System;
using System.Collections.Generic;

public class TextContentMeta : MetaDataBase
{
    public int TextId;
    public String TextContent;
    public int TextType;

    static Dictionary<int, TextContentMeta> s_dict;

    public static void Reload(String path)
    {
        s_dict = LoadTextTable<TextContentMeta>(path);
    }

    public static TextContentMeta Get(int id)
    {
        TextContentMeta t = null;
        if (s_dict != null)
            s_dict.TryGetValue(id, out t);
        return t;
    }

    public static IEnumerable<TextContentMeta> GetAll()
    {
        return s_dict.Values;
    }

    public override int LoadText(string line)
    {
        var arr = line.Split('\t');
        int i = 1;//index 为1的数据使用时忽略

        TextId = int.Parse(arr[i++]);
        TextContent = arr[i++];
        // TextType is parsed after the text, so a row needs at least four cells.
        TextType = int.Parse(arr[i++]);

        return TextId;
    }
    /// <summary>
    /// A missing id and an unloaded table both give an empty string, because Get itself checks the
    /// dictionary for null.
    /// </summary>
    public static string GetText(int id)
    {
        TextContentMeta t = Get(id);
        return t != null ? t.TextContent : string.Empty;
    }

}
