/*
 * Holds a furniture type row: its ids, two icon strings, an icon size and a sort value. Reload
 * replaces the static table, and Get answers null before loading or for an id that isn't stored.
 */
using System.Collections.Generic;

public class FurnitureTypeMeta : MetaDataBase
{
	// meta define begin


	public int FurnitureTypeId;
	public int FurnitureTypeNameId;
	public string FurnitureTypeIcon;
	public int FurnitureTypeIconSize;
	public string ShopTypeIcon;
	public int OrderBy;


	// meta data

	static Dictionary<int, FurnitureTypeMeta> s_dict;

	// meta define end


	public static void Reload(string path)
	{
		s_dict = LoadTextTable<FurnitureTypeMeta>(path);
	}

    public static FurnitureTypeMeta Get(int id)
    {
    	FurnitureTypeMeta t = null;
        if (s_dict != null)
        {
            s_dict.TryGetValue(id, out t);
        }
        return t;
    }

    public static IEnumerable<FurnitureTypeMeta> GetAll()
    {
        return s_dict.Values;
    }

	public override int LoadText(string line)
	{
		var fields = line.Split('\t');
		// Fields are consumed left to right from index 1, so the first column of the line never
		// reaches any member.
		var col = 1;

		#region meta read
		FurnitureTypeId = int.Parse(fields[col++]);
		FurnitureTypeNameId = int.Parse(fields[col++]);
		FurnitureTypeIcon = fields[col++];
		// Parsed as an integer, so a non-numeric cell throws while the table loads.
		FurnitureTypeIconSize = int.Parse(fields[col++]);
		ShopTypeIcon = fields[col++];
		OrderBy = int.Parse(fields[col++]);


		#endregion

		return FurnitureTypeId;
	}

    #region generated code
    #endregion
}
