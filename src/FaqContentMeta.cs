/*
 * Holds one row of the FAQ content table plus a static lookup by id. Reload swaps in whatever
 * LoadTextTable returns for the path, and Get returns null for an unknown id or before any Reload.
 */
using System.Collections.Generic;

public class FaqContentMeta : MetaDataBase
{
	// meta define begin


	public int FaqId;
	public int FaqTypeId;
	public string FaqTitle;
	public string FaqContent;


	// meta data

	static Dictionary<int, FaqContentMeta> s_dict;

	// meta define end


	public static void Reload(string path)
	{
		s_dict = LoadTextTable<FaqContentMeta>(path);
	}

    public static FaqContentMeta Get(int id)
    {
    	FaqContentMeta t = null;
        if (s_dict != null)
        {
            s_dict.TryGetValue(id, out t);
        }
        return t;
    }

    public static IEnumerable<FaqContentMeta> GetAll()
    {
        // Reload has to run first, because with no table this Values access throws.
        return s_dict.Values;
    }

	public override int LoadText(string line)
	{
		var fields = line.Split('\t');
		// Reading starts at index 1, so the first tab-separated column of the line is skipped.
		var col = 1;

		#region meta read
		FaqId = int.Parse(fields[col++]);
		FaqTypeId = int.Parse(fields[col++]);
		FaqTitle = fields[col++];
		FaqContent = fields[col++];


		#endregion

		return FaqId;
	}

    #region generated code
    #endregion
}
