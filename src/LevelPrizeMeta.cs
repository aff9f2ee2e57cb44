/*
 * Loads a tab-separated prize table into a static dictionary keyed by LevelPrizeId and returns
 * rows by id. Reload must run before GetAll, which reads the dictionary without a null check. Get
 * returns null until then, or when loading failed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LevelPrizeMeta : MetaDataBase
{
    public int LevelPrizeId;
    public int Levels;
    public int DiamondNum;
    public int CashNum;
    public int PowerNum;
    public int[] FurnitureId;

    static Dictionary<int, LevelPrizeMeta> s_dict;

    public static void Reload(String path)
    {
        s_dict = LoadTextTable<LevelPrizeMeta>(path);
    }

    public static LevelPrizeMeta Get(int id)
    {
        LevelPrizeMeta t = null;
        if (s_dict != null)
            s_dict.TryGetValue(id, out t);
        return t;
    }

    public static IEnumerable<LevelPrizeMeta> GetAll()
    {
        return s_dict.Values;
    }

    public override int LoadText(string line)
    {
        var arr = line.Split('\t');
        int i = 1;//index 为1的数据使用时忽略

        LevelPrizeId = int.Parse(arr[i++]);
        Levels = int.Parse(arr[i++]);
        DiamondNum = int.Parse(arr[i++]);
        CashNum = int.Parse(arr[i++]);
        PowerNum = int.Parse(arr[i++]);
        // Furniture takes five separate cells, so a row needs at least 11 cells: column 0
        // (skipped), five counts, then five furniture ids.
        FurnitureId = new int[5];
        for (int index = 0; index < FurnitureId.Length; index++)
        {
            FurnitureId[index] = int.Parse(arr[i++]);
        }

        return LevelPrizeId;
    }

}
