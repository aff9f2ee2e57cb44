/*
 * Describes a furniture class row with a name id and a sort value. All rows sit in a static
 * dictionary that Reload rebuilds from the given path, and Get returns null for an absent id or an
 * unloaded table.
 */
using System.Collections.Generic;

public class FurnitureClassMeta : MetaDataBase
{
	// meta define begin


	public int FurnitureClassId;
	public int ClassNameId;
	public int OrderBy;


	// meta data

	static Dictionary<int, FurnitureClassMeta> s_dict;

	// meta define end


	public static void Reload(string path)
	{
		s_dict = LoadTextTable<FurnitureClassMeta>(path);
	}

    public static FurnitureClassMeta Get(int id)
    {
    	FurnitureClassMeta t = null;
        if (s_dict != null)
        {
            s_dict.TryGetValue(id, out t);
        }
        return t;
    }

    public static IEnumerable<FurnitureClassMeta> GetAll()
    {
        return s_dict.Values;
    }

	public override int LoadText(string line)
	{
		var fields = line.Split('\t');
		// Starting at column 1 skips the first field of every tab-split line, and a line with
		// fewer than four fields throws on indexing.
		var col = 1;

		#region meta read
		FurnitureClassId = int.Parse(fields[col++]);
		ClassNameId = int.Parse(fields[col++]);
		OrderBy = int.Parse(fields[col++]);


		#endregion

		return FurnitureClassId;
	}

    #region generated code
    #endregion
}
