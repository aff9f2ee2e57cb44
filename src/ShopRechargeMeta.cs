/*
 * Loads recharge rows keyed by GoodsId. Each row mixes integer cells with one float price and one
 * raw text cell, and needs at least nine cells with column 0 skipped.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

public class ShopRechargeMeta : MetaDataBase
{
    public int GoodsId;
    public float Price;
    public int Diamonds;
    public int AddedGive;
    public string AddedRatio;
    public int GoodsTag;
    public int MonthPrice;
    public int OrderBy;

    static Dictionary<int, ShopRechargeMeta> s_dict;

    public static void Reload(String path)
    {
        s_dict = LoadTextTable<ShopRechargeMeta>(path);
    }

    public static ShopRechargeMeta Get(int id)
    {
        ShopRechargeMeta t = null;
        if (s_dict != null)
            s_dict.TryGetValue(id, out t);
        return t;
    }

    public static IEnumerable<ShopRechargeMeta> GetAll()
    {
        return s_dict.Values;
    }

    public override int LoadText(string line)
    {
        var arr = line.Split('\t');
        int i = 1;//index 为1的数据使用时忽略

        // Any cell that is not a valid integer makes int.Parse throw, and LoadTextTable turns that
        // into a null table.
        GoodsId = int.Parse(arr[i++]);
        // Parsed with the invariant culture, so "0.99" reads the same where the decimal separator
        // is a comma.
        Price = float.Parse(arr[i++], CultureInfo.InvariantCulture);
        Diamonds = int.Parse(arr[i++]);
        AddedGive = int.Parse(arr[i++]);
        // AddedRatio is kept as raw text with no parsing, so any cell content is accepted here.
        AddedRatio = arr[i++];
        GoodsTag = int.Parse(arr[i++]);
        MonthPrice = int.Parse(arr[i++]);
        OrderBy = int.Parse(arr[i++]);

        return GoodsId;
    }

}
