/*
 * Loads sign reward rows keyed by SignDays, so Get takes a day count rather than a row position.
 */
using System;
using System.Collections.Generic;

public class NoticeSignMeta : MetaDataBase
{
    public int SignDays;
    public int RewardDiamond;
    public int RewardCash;
    public int RewardPower;
    public int[] RewardFurniture;

    static Dictionary<int, NoticeSignMeta> s_dict;

    public static void Reload(String path)
    {
        s_dict = LoadTextTable<NoticeSignMeta>(path);
    }

    public static NoticeSignMeta Get(int id)
    {
        NoticeSignMeta t = null;
        if (s_dict != null)
            s_dict.TryGetValue(id, out t);
        return t;
    }

    public static IEnumerable<NoticeSignMeta> GetAll()
    {
        return s_dict.Values;
    }

    public override int LoadText(string line)
    {
        var arr = line.Split('\t');
        int i = 1;//index 为1的数据使用时忽略

        SignDays = int.Parse(arr[i++]);
        RewardDiamond = int.Parse(arr[i++]);
        RewardCash = int.Parse(arr[i++]);
        RewardPower = int.Parse(arr[i++]);
        // Five separate furniture cells follow, so a row needs at least ten cells: column 0, four
        // counts and five ids.
        RewardFurniture = new int[5];
        for (int index = 0; index < RewardFurniture.Length; index++)
        {
            RewardFurniture[index] = int.Parse(arr[i++]);
        }

        // Two rows with the same SignDays make the whole table load fail.
        return SignDays;
    }

}
