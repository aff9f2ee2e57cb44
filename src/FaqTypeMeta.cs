/*
 * Represents one FAQ type row: an id, a name id and a sort value. The rows are kept in a static
 * dictionary that Reload replaces as a whole, and Get returns null for a missing id or before
 * loading.
 */
using System.Collections.Generic;

public class FaqTypeMeta : MetaDataBase
{
	// meta define begin


	public int FaqTypeId;
	public int TypeNameId;
	public int OrderBy;


	// meta data

	static Dictionary<int, FaqTypeMeta> s_dict;

	// meta define end


	public static void Reload(string path)
	{
		s_dict = LoadTextTable<FaqTypeMeta>(path);
	}

    public static FaqTypeMeta Get(int id)
    {
    	FaqTypeMeta t = null;
        if (s_dict != null)
        {
            s_dict.TryGetValue(id, out t);
        }
        return t;
    }

    public static IEnumerable<FaqTypeMeta> GetAll()
    {
        return s_dict.Values;
    }

	public override int LoadText(string line)
	{
		var fields = line.Split('\t');
		// Index 0 of each tab-split line is skipped, and the parsed type id is returned.
		var col = 1;

		#region meta read
		FaqTypeId = int.Parse(fields[col++]);
		TypeNameId = int.Parse(fields[col++]);
		OrderBy = int.Parse(fields[col++]);


		#endregion

		return FaqTypeId;
	}

    #region generated code
    #endregion
}
