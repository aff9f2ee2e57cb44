/*
 * Parses one row of the furniture table into typed fields (a size vector, id lists, prices and
 * flags) and keeps every row in a static table keyed by id. Reload rebuilds that table from a
 * path, Get looks up one row and returns null if the table is missing or the id is not in it, and
 * GetAll exposes every row.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using System.Globalization;

public class FurnitureMeta : MetaDataBase
{
	// meta define begin


	public int FurnitureId;
	public int FurnitureNameId;
	public string FurniturePic;
	public string Furniture3D;
	public Vector3 FurnitureSize;
	public int FurnitureBrandId;
	public int FurnitureTypeId;
	public int[] FurnitureColorId;
	public int[] FurnitureMaterialId;
	public int[] FurniturePatternId;
	public int[] FurnitureStyleId;
	public float PriceDollar;
	public float PriceDiamond;
	public float Discount;
	public float PriceDollar1;
	public float PriceDiamond1;
	public int IsPrice;
	public int IsActivate;
	public string ActivateDate;
	public int OrderBy;


	// meta data

	static Dictionary<int, FurnitureMeta> s_dict;

	// meta define end


	public static void Reload(string path)
	{
		s_dict = LoadTextTable<FurnitureMeta>(path);
	}

    public static FurnitureMeta Get(int id)
    {
    	FurnitureMeta t = null;
        if (s_dict != null)
        {
            s_dict.TryGetValue(id, out t);
        }
        return t;
    }

    public static IEnumerable<FurnitureMeta> GetAll()
    {
        return s_dict.Values;
    }

	public override int LoadText(string line)
	{
		var fields = line.Split('\t');
		// Columns are read in declaration order from index 1, so adding a field means inserting
		// its parse at the matching position.
		var col = 1;

		#region meta read
		FurnitureId = int.Parse(fields[col++]);
		FurnitureNameId = int.Parse(fields[col++]);
		FurniturePic = fields[col++];
		Furniture3D = fields[col++];
		{
			// The size column holds three comma-separated numbers, e.g. "1.2,0.5,2" becomes
			// Vector3(1.2, 0.5, 2); the invariant culture keeps the dot as the decimal mark
			// whatever the device locale.
			var ps = fields[col++].Split(',');
			FurnitureSize = new Vector3(float.Parse(ps[0], CultureInfo.InvariantCulture), float.Parse(ps[1], CultureInfo.InvariantCulture), float.Parse(ps[2], CultureInfo.InvariantCulture));
		}
		FurnitureBrandId = int.Parse(fields[col++]);
		FurnitureTypeId = int.Parse(fields[col++]);
		// Each id list is comma-separated, e.g. "3,7" gives {3, 7}; an empty field splits to one
		// empty string and int.Parse throws on it.
		FurnitureColorId = fields[col++].Split(',').Select(int.Parse).ToArray();
		FurnitureMaterialId = fields[col++].Split(',').Select(int.Parse).ToArray();
		FurniturePatternId = fields[col++].Split(',').Select(int.Parse).ToArray();
		FurnitureStyleId = fields[col++].Split(',').Select(int.Parse).ToArray();
		// Prices use the invariant culture for the same reason as the size column.
		PriceDollar = float.Parse(fields[col++], CultureInfo.InvariantCulture);
		PriceDiamond = float.Parse(fields[col++], CultureInfo.InvariantCulture);
		Discount = float.Parse(fields[col++], CultureInfo.InvariantCulture);
		PriceDollar1 = float.Parse(fields[col++], CultureInfo.InvariantCulture);
		PriceDiamond1 = float.Parse(fields[col++], CultureInfo.InvariantCulture);
		IsPrice = int.Parse(fields[col++]);
		IsActivate = int.Parse(fields[col++]);
		// Kept as the raw column text; no date parsing is done here.
		ActivateDate = fields[col++];
		OrderBy = int.Parse(fields[col++]);


		#endregion

		return FurnitureId;
	}

    #region generated code
    #endregion
}
