/*
 * Loads shop rows keyed by GoodsId from tab-separated cells, skipping column 0, so a row needs at
 * least six cells. Get returns null for an unknown id, and GetAll needs a loaded table.
 */
using System;
using System.Collections.Generic;

public class ShopConvertMeta : MetaDataBase
{
    public int GoodsId;
    public int GoodsType;
    public int GoodsNum;
    public int ConsumeDiamonds;
    public int OrderBy;

    static Dictionary<int, ShopConvertMeta> s_dict;

    public static void Reload(String path)
    {
        s_dict = LoadTextTable<ShopConvertMeta>(path);
    }

    public static ShopConvertMeta Get(int id)
    {
        ShopConvertMeta t = null;
        if (s_dict != null)
            s_dict.TryGetValue(id, out t);
        return t;
    }

    public static IEnumerable<ShopConvertMeta> GetAll()
    {
        return s_dict.Values;
    }

    public override int LoadText(string line)
    {
        var arr = line.Split('\t');
        int i = 1;//index 为1的数据使用时忽略

        GoodsId = int.Parse(arr[i++]);
        GoodsType = int.Parse(arr[i++]);
        GoodsNum = int.Parse(arr[i++]);
        ConsumeDiamonds = int.Parse(arr[i++]);
        OrderBy = int.Parse(arr[i++]);

        // GoodsId must be unique across rows because it is the dictionary key; a repeat fails the
        // whole load.
        return GoodsId;
    }

}
