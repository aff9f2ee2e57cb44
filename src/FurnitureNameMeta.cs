/*
 * Maps a furniture name id to its text. The rows live in a static dictionary filled by Reload, and
 * GetName wraps Get so callers receive text rather than a row.
 */
using System.Collections.Generic;

public class FurnitureNameMeta : MetaDataBase
{
	// meta define begin


	public int FurnitureNameId;
	public string FurnitureName;


	// meta data

	static Dictionary<int, FurnitureNameMeta> s_dict;

	// meta define end


	public static void Reload(string path)
	{
		s_dict = LoadTextTable<FurnitureNameMeta>(path);
	}

    public static FurnitureNameMeta Get(int id)
    {
    	FurnitureNameMeta t = null;
        if (s_dict != null)
        {
            s_dict.TryGetValue(id, out t);
        }
        return t;
    }

    public static IEnumerable<FurnitureNameMeta> GetAll()
    {
        return s_dict.Values;
    }

	public override int LoadText(string line)
	{
		var fields = line.Split('\t');
		// The id is read from the second tab-separated column, index 1.
		var col = 1;

		#region meta read
		FurnitureNameId = int.Parse(fields[col++]);
		FurnitureName = fields[col++];


		#endregion

		return FurnitureNameId;
	}

    #region generated code

    public static string GetName(int id)
    {
        // Returns an empty string when no table is loaded or the id is unknown, so callers never
        // get null.
        var meta = Get(id);
        return meta != null ? meta.FurnitureName : string.Empty;
    }

    #endregion
}
