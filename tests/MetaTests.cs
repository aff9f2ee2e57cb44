// The tables load from the shipped files and answer lookups; a malformed row leaves its
// table null and logs the line; Init(true) reloads.
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The expected counts and values are those of the shipped data files under the shipped culture.
/// </summary>
public class MetaTests : GameTest
{
    [Fact]
    public void EveryTableLoadsFromTheShippedFilesAndAnswersLookups()
    {
        Assert.Equal(9, MissionMeta.GetAll().Count());
        var mission = MissionMeta.Get(10001);
        Assert.Equal((int)MissionType.MISSION_DAILY, mission.MissionTypeId);
        Assert.Equal(new[] { 201, 301 }, mission.Condition[1].ConditionId);
        Assert.Equal("Furnish the living room for mission 10001.", MissionContentMeta.Get(mission.MissionBriefId).TextContent);
        Assert.Equal("Paris, France", TextContentMeta.GetText(mission.MissionLocationId));
        Assert.Equal(string.Empty, TextContentMeta.GetText(1));
        Assert.Equal("Sofa Loft", FurnitureNameMeta.GetName(FurnitureMeta.Get(50002).FurnitureNameId));
        Assert.Equal(new Vector3(1.2f, 0.8f, 0.8f), FurnitureMeta.Get(50003).FurnitureSize);
        var slot = TypeIconMeta.Get(10001).GetSlot(3);
        Assert.Equal(2, slot.PremiseIconId);
        Assert.Equal(new[] { 603 }, slot.TypesId);
        // GetSlot returns null past the mission's last slot.
        Assert.Null(TypeIconMeta.Get(10001).GetSlot(4));
        Assert.False(TypeIconMeta.IsSlotOptinal(100));
        Assert.True(TypeIconMeta.IsSlotOptinal(101));
        Assert.Equal(1.2f, UtilsConfigMeta.Get(1).ValuePara);
        Assert.Equal(330, ShopRechargeMeta.Get(2).Diamonds);
        Assert.Equal(new[] { 50002, 50010 }, MissionSeriesMeta.Get(1).SeriesFurnitureId);
        Assert.Equal(2, FaqContentMeta.GetAll().Count());
        Assert.NotNull(FaqTypeMeta.Get(2));
        Assert.Equal(8101, FurnitureClassMeta.Get(101).ClassNameId);
        Assert.Equal("brand_102", FurnitureBrandMeta.Get(102).BrandIcon);
        Assert.Equal(8604, FurnitureTypeMeta.Get(604).FurnitureTypeNameId);
        Assert.Equal(50008, LevelPrizeMeta.Get(2).FurnitureId[0]);
        Assert.Equal(300, MissionPrizeMeta.Get(2).CashNum);
        Assert.Equal("Modern", MissionTargetMeta.Get(2).TargetName);
        Assert.Equal(8702, MissionTypeMeta.Get(2).TargetNameId);
        Assert.Equal(5, NoticeSignMeta.Get(2).RewardDiamond);
        Assert.Equal(20, ShopConvertMeta.Get(2).ConsumeDiamonds);
        Assert.Equal(15, VotePrizeMeta.Get(2).Star5DiamondNum);

        // A device whose decimal separator is a comma reads the same dotted numbers.
        var culture = CultureInfo.CurrentCulture;
        // Here "." is the group separator, so a culture-dependent parse of "1.2" would give 12;
        // the values must still read as dotted decimals.
        var comma = (CultureInfo)CultureInfo.InvariantCulture.Clone();
        comma.NumberFormat.NumberDecimalSeparator = ",";
        comma.NumberFormat.NumberGroupSeparator = ".";
        CultureInfo.CurrentCulture = comma;
        try
        {
            // Init(true) forces a reload, so the tables are parsed again under this culture.
            MetaManager.Instance.Init(true);
            Assert.Equal(new[] { 1.2f, 0.5f, 0.05f }, new[] { UtilsConfigMeta.Get(1).ValuePara, UtilsConfigMeta.Get(1).Star5Ratio, UtilsConfigMeta.Get(1).OptionalAdded });
            Assert.Equal(new Vector3(1.2f, 0.8f, 0.8f), FurnitureMeta.Get(50003).FurnitureSize);
            Assert.Equal(0.99f, ShopRechargeMeta.Get(1).Price);
        }
        finally
        {
            // Restored in finally so later tests run under the original culture even if an
            // assertion fails.
            CultureInfo.CurrentCulture = culture;
        }
    }

    [Fact]
    public void MalformedRowLeavesItsTableNullUntilReload()
    {
        string shipped = Application.streamingAssetsPath;
        string copy = Path.Combine(Data, "BrokenAssets");
        Directory.CreateDirectory(Path.Combine(copy, "Meta"));
        foreach (var file in Directory.GetFiles(Path.Combine(shipped, "Meta")))
        {
            File.Copy(file, Path.Combine(copy, "Meta", Path.GetFileName(file)), true);
        }
        var rows = File.ReadAllLines(Path.Combine(copy, "Meta", "FurnitureName.txt"));
        // rows[1] is the first data row after the header; its id becomes non-numeric.
        rows[1] = "broken\tnot-a-number\tChair";
        File.WriteAllLines(Path.Combine(copy, "Meta", "FurnitureName.txt"), rows);
        string logged = "";
        Application.LogCallback log = (text, stack, type) => logged += text + "\n";
        Application.logMessageReceived += log;
        try
        {
            Application.streamingAssetsPath = copy;
            // Init(false) leaves the tables already loaded in place, so the name still resolves
            // from the shipped data.
            MetaManager.Instance.Init(false);
            Assert.Equal("Sofa Nordic", FurnitureNameMeta.GetName(9001));
            MetaManager.Instance.Init(true);
            // The reload leaves only the broken table null; the other tables still load.
            Assert.Null(FurnitureNameMeta.Get(9001));
            Assert.NotNull(FurnitureMeta.Get(50001));
            // The log carries the row marker and the file name; 2 is rows[1] counted from one.
            Assert.Contains("行：2", logged);
            Assert.Contains("FurnitureName.txt", logged);
        }
        finally
        {
            Application.logMessageReceived -= log;
            // The log handler and the data path are restored even if an assertion fails.
            Application.streamingAssetsPath = shipped;
        }
        // Reloading from the shipped path brings the lookups back.
        MetaManager.Instance.Init(true);
        Assert.Equal("Sofa Nordic", FurnitureNameMeta.GetName(9001));
    }
}
