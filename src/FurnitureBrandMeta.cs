/*
 * Carries a furniture brand row (id, icon string, brief id) and a static table of those rows.
 * Reload fills the table from LoadTextTable, and Get gives null until then or for an id that isn't
 * present.
 */
using System.Collections.Generic;

public class FurnitureBrandMeta : MetaDataBase
{
	// meta define begin


	public int BrandId;
	public string BrandIcon;
	public int BrandBriefId;


	// meta data

	static Dictionary<int, FurnitureBrandMeta> s_dict;

	// meta define end


	public static void Reload(string path)
	{
		s_dict = LoadTextTable<FurnitureBrandMeta>(path);
	}

    public static FurnitureBrandMeta Get(int id)
    {
    	FurnitureBrandMeta t = null;
        if (s_dict != null)
        {
            s_dict.TryGetValue(id, out t);
        }
        return t;
    }

    public static IEnumerable<FurnitureBrandMeta> GetAll()
    {
        return s_dict.Values;
    }

	public override int LoadText(string line)
	{
		var fields = line.Split('\t');
		// The first column of each tab-split line is ignored; parsing begins at index 1, and
		// int.Parse throws on a non-numeric id.
		var col = 1;

		#region meta read
		BrandId = int.Parse(fields[col++]);
		BrandIcon = fields[col++];
		BrandBriefId = int.Parse(fields[col++]);


		#endregion

		return BrandId;
	}

    #region generated code
    #endregion
}
