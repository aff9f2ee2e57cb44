/*
 * Loads up to fifteen icon slots per MissionId and indexes the filled slots by TypeIconId. Each
 * slot holds a TypeIconId, a PremiseIconId and a comma-separated list of type ids. Unlike the
 * other tables, cells are split on any whitespace and empty entries are dropped, so an empty cell
 * shifts every later value left. A row needs 47 values after that split.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public class TypeIconMeta : MetaDataBase
{
    public int MissionId;
    public Dictionary<int, TypeIconSlot> Slot;

    public class TypeIconSlot
    {
        public int TypeIconId;
        public int PremiseIconId;
        public int[] TypesId;
    }

    static Dictionary<int, TypeIconMeta> s_dict;
    public static void Reload(string path)
    {
        s_dict = LoadTextTable<TypeIconMeta>(path);
    }

    public static TypeIconMeta Get(int id)
    {
        TypeIconMeta t = null;
        if (s_dict != null)
            s_dict.TryGetValue(id, out t);
        return t;
    }

    public static IEnumerable<TypeIconMeta> GetAll()
    {
        return s_dict.Values;
    }

    public override int LoadText(string line)
    {
        string[] arr = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        int i = 1;//index 为1的数据使用时忽略
        MissionId = int.Parse(arr[i++]);

        Slot = new Dictionary<int, TypeIconSlot>();
        // There are fifteen slots (5 × 3), each taking three values; a slot with a TypeIconId of 0
        // or below is read but not stored.
        const int totalSlot = 5 * 3;
        for (int j = 0; j < totalSlot; j++)
        {
            var tempSlot = new TypeIconSlot();
            tempSlot.TypeIconId = int.Parse(arr[i++]);
            tempSlot.PremiseIconId = int.Parse(arr[i++]);
            tempSlot.TypesId = arr[i++].Split(',').Select(int.Parse).ToArray();
            if (tempSlot.TypeIconId > 0)
            {
                // A repeated positive TypeIconId within one row makes Add throw, and the whole
                // table fails to load.
                Slot.Add(tempSlot.TypeIconId, tempSlot);
            }
        }
        return MissionId;
    }

    public TypeIconSlot GetSlot(int id)
    {
        TypeIconSlot slot = null;
        // Returns null when no slot is stored for the id.
        Slot.TryGetValue(id, out slot);
        return slot;
    }

    public static bool IsSlotOptinal(int id)
    {
        // Returns true only for ids above 100: 101 gives true, 100 gives false.
        return id > 100;
    }
}
