/*
 * Loads configuration rows of 26 tab-separated values keyed by ID: eleven integers, then a mix of
 * integer and float columns. Unlike the other tables here, column 0 is read as the key rather than
 * skipped, so a row needs at least 26 cells. Get returns null for an unknown ID, and GetAll needs
 * a table that has loaded.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

public class UtilsConfigMeta : MetaDataBase
{
    public int ID;
    public int InitCash;
    public int InitDiamond;
    public int InitPower;
    public int LevelLimit;
    public int PowerLimit;
    public int FriendLimit;
    public int StarLimit;
    public int GainNum;
    public int NewTime;
    public int FinishScores;
    public float Star5Ratio;
    public int RefreshNum;
    public int NoSameNum;
    public float RequiredRatio;
    public float OptionalRatio;
    public int RequiredIndex;
    public int OptionalIndex;
    public float RequiredLowLimit;
    public float RequiredHighLimit;
    public float OptionalLowLimit;
    public float OptionalHighLimit;
    public float RequiredAdded;
    public float OptionalAdded;
    public float VoteAddScores;
    public float ValuePara;

    static Dictionary<int, UtilsConfigMeta> s_dict;

    public static void Reload(String path)
    {
        s_dict = LoadTextTable<UtilsConfigMeta>(path);
    }

    public static UtilsConfigMeta Get(int id)
    {
        UtilsConfigMeta t = null;
        if (s_dict != null)
            s_dict.TryGetValue(id, out t);
        return t;
    }

    public static IEnumerable<UtilsConfigMeta> GetAll()
    {
        return s_dict.Values;
    }

    public override int LoadText(string line)
    {
        var arr = line.Split('\t');
        // Starts at 0 because the key is in the first cell.
        int i = 0;

        // IDs must be distinct across rows; a repeat makes the whole load fail.
        ID = int.Parse(arr[i++]);
        InitCash = int.Parse(arr[i++]);
        InitDiamond = int.Parse(arr[i++]);
        InitPower = int.Parse(arr[i++]);
        LevelLimit = int.Parse(arr[i++]);
        PowerLimit = int.Parse(arr[i++]);
        FriendLimit = int.Parse(arr[i++]);
        StarLimit = int.Parse(arr[i++]);
        GainNum = int.Parse(arr[i++]);
        NewTime = int.Parse(arr[i++]);
        // A malformed number in any cell makes the parse throw; LoadTextTable then logs the line
        // and returns null for the entire table.
        FinishScores = int.Parse(arr[i++]);
        // The float columns are written with a dot, so they are parsed with the invariant culture.
        Star5Ratio = float.Parse(arr[i++], CultureInfo.InvariantCulture);
        RefreshNum = int.Parse(arr[i++]);
        NoSameNum = int.Parse(arr[i++]);
        RequiredRatio = float.Parse(arr[i++], CultureInfo.InvariantCulture);
        OptionalRatio = float.Parse(arr[i++], CultureInfo.InvariantCulture);
        RequiredIndex = int.Parse(arr[i++]);
        OptionalIndex = int.Parse(arr[i++]);
        RequiredLowLimit = float.Parse(arr[i++], CultureInfo.InvariantCulture);
        RequiredHighLimit = float.Parse(arr[i++], CultureInfo.InvariantCulture);
        OptionalLowLimit = float.Parse(arr[i++], CultureInfo.InvariantCulture);
        OptionalHighLimit = float.Parse(arr[i++], CultureInfo.InvariantCulture);
        RequiredAdded = float.Parse(arr[i++], CultureInfo.InvariantCulture);
        OptionalAdded = float.Parse(arr[i++], CultureInfo.InvariantCulture);
        VoteAddScores = float.Parse(arr[i++], CultureInfo.InvariantCulture);
        // ValuePara comes from cell 25, the last one read; any cells beyond it are ignored.
        ValuePara = float.Parse(arr[i++], CultureInfo.InvariantCulture);

        return ID;
    }
}
