// The mission map, vote list, info panels, history and top-designs popup.
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MissionTests : GameTest
{
    /// <summary>
    /// Returns what the Text component held in the named field of a panel or cell is showing. It
    /// reads the field through GameTest's Field helper, and almost every assertion below compares a
    /// visible string this way.
    /// </summary>
    static string Text(Component panel, string field)
    {
        return Field<Text>(panel, field).text;
    }

    [Fact]
    public void MapShowsRunningMissionsAndOpensTheirPanels()
    {
        var main = Login();
        // Page 1 of the main screen holds the mission map. One step lets its labels be built
        // before they are read.
        main.GotoMainPage(1);
        Engine.Step();

        // The labels come back in hierarchy order, so every expected array below depends on order.
        // The same site can appear more than once because each running mission has its own label.
        var labels = main.m_MainPage[1].GetComponentsInChildren<MissionMapLabelCtrl>();
        Assert.Equal(new[] { "Paris", "Tokyo", "Tokyo", "Lisbon", "Paris" }, labels.Select(l => Text(l, "MissionText")));
        // Clone names show which prefab each label came from. The second label is built from
        // LabelFinish and the others from Label.
        Assert.Equal(new[] { "Label(Clone)", "LabelFinish(Clone)", "Label(Clone)", "Label(Clone)", "Label(Clone)" }, labels.Select(l => l.name));
        Assert.Equal(new Vector3(120, -300, 0), labels[0].transform.localPosition);
        // The third label carries the series icon. It is the one whose text button opens the
        // series panel further down.
        Assert.Equal("IconSeries", Field<Button>(labels[2], "IconBtn").image.sprite.name);

        Field<Button>(labels[0], "IconBtn").onClick.Invoke();
        var info = main.GetComponentInChildren<MissionInfoMgr>();
        Assert.Equal("Daily Mission 10001", Text(info, "Name"));
        // NavigationBack returns from the info panel. The next click, on the series label's text
        // button rather than its icon, then opens the series panel for 20002.
        main.NavigationBack();
        Field<Button>(labels[2], "TextBtn").onClick.Invoke();
        Assert.Equal("Series Mission 20002", Text(main.GetComponentInChildren<MissionInfoSeriesMgr>(), "Name"));
    }

    [Fact]
    public void VoteListFillsCellsWithCachedSitePictures()
    {
        // Site pictures are cached under SitePic in the persistent data path. Deleting the folder
        // first means the files awaited below must be written again by this run.
        string cache = Path.Combine(Application.persistentDataPath, "SitePic");
        if (Directory.Exists(cache))
        {
            Directory.Delete(cache, true);
        }
        var main = Login();
        main.GotoMainPage(1);
        var vote = main.m_MainPage[1].GetComponentInChildren<MissionMapVoteCtrl>();
        var cells = Field<RectTransform>(vote, "ParentRt");
        // StepUntil keeps stepping until site_b.png exists and reports whether that happened. One
        // more step lets the cells pick up the picture.
        Assert.True(Engine.StepUntil(() => File.Exists(Path.Combine(cache, "site_b.png"))));
        Engine.Step();

        var votes = cells.GetComponentsInChildren<MissionMapVoteCell>();
        Assert.Equal(new[] { "Daily Mission 10001", "Series Mission 20002", "Normal Mission 30001" }, votes.Select(c => Text(c, "NameText")));
        Assert.Equal("Bedroom", Text(votes[1], "TypeText"));
        Assert.Equal("NameSeries", Field<Image>(votes[1], "NameImage").sprite.name);
        // The second cell's site sprite is built from the cached picture, whose texture is 48
        // pixels wide.
        Assert.Equal(48, Field<Image>(votes[1], "SiteImage").sprite.texture.width);
        // site_a.png is cached as well, so a file is written for more than just the picture that
        // was awaited.
        Assert.True(File.Exists(Path.Combine(cache, "site_a.png")));

        // A stray copy of a cell is added before Init runs again. Three children afterwards show
        // that Init rebuilds the list instead of keeping leftovers. The StepUntil result is not
        // asserted, so the count is checked separately.
        Object.Instantiate(votes[0].gameObject, cells);
        vote.Init();
        Engine.StepUntil(() => cells.childCount == 3);
        Assert.Equal(3, cells.childCount);
    }

    [Fact]
    public void InfoPanelShowsTextsPrizesAndItsButton()
    {
        var main = Login();
        var info = main.ShowPanel<MissionInfoMgr>();
        info.Init(MissionMeta.Get(10001), false);
        Engine.Step();

        Assert.Equal("Living Room", Text(info, "RoomType"));
        Assert.Equal("Paris, France", Text(info, "Site"));
        Assert.Equal("Furnish the living room for mission 10001.", Text(info, "Info"));
        // Amounts are compared as displayed text. This mission shows -1 keys.
        Assert.Equal("-1", Text(info, "KeyNumber"));
        Assert.Equal("200", Text(info, "MoneyNumber"));
        Assert.Equal("DAILY", Text(info, "TypeText"));
        Assert.Equal(MissionTypeTool.GetColor(MissionType.MISSION_DAILY), Field<Image>(info, "TypeImage").color);
        var cells = Field<RectTransform>(info, "CellParent").Cast<Transform>().ToList();
        // Each prize cell is read as its level, name and amount joined by spaces. There are three
        // 4-star prizes and four 5-star prizes. Names may contain spaces, as in Lamp Nordic.
        // GetComponent<MonoBehaviour> takes the cell's first script, which Field then reads.
        Assert.Equal(new[] { "4 Stars Diamonds 10", "4 Stars Cash 100", "4 Stars Lamp Nordic 80", "5 Stars Diamonds 20", "5 Stars Cash 300", "5 Stars Keys 1", "5 Stars Sofa Loft 30" },
            cells.Select(c => string.Join(" ", new[] { "LevelText", "NameText", "PrizeNumText" }.Select(f => Text(c.GetComponent<MonoBehaviour>(), f)))));
        // The backdrop is set some steps after Init, so the test steps until a sprite exists. Its
        // texture is 64 wide.
        Assert.True(Engine.StepUntil(() => Field<Image>(info, "Backdrop").sprite != null));
        Assert.Equal(64, Field<Image>(info, "Backdrop").sprite.texture.width);

        // The same panel is filled again with 10002 and true. It ends with 5 prize cells, not 7
        // plus 5, and the jewel row's parent is hidden.
        info.Init(MissionMeta.Get(10002), true);
        Engine.Step();
        Assert.False(Field<Text>(info, "JewelNumber").transform.parent.gameObject.activeSelf);
        Assert.Equal(5, Field<RectTransform>(info, "CellParent").childCount);
        // With these arguments the skip button reads Back, and clicking it deactivates the panel.
        Assert.Equal("Back", Text(info, "SkipBtnText"));
        Field<Button>(info, "SkipBtn").onClick.Invoke();
        Assert.False(info.gameObject.activeSelf);

        info = main.ShowPanel<MissionInfoMgr>();
        info.Init(MissionMeta.Get(30001), false);
        // No step is taken before this read, so Init sets the button text directly. Here it reads
        // Start, and clicking it shows the house view.
        Assert.Equal("Start", Text(info, "SkipBtnText"));
        Field<Button>(info, "SkipBtn").onClick.Invoke();
        Assert.True(main.m_HouseView.gameObject.activeSelf);
    }

    [Fact]
    public void SeriesPanelShowsProgressPrizesAndPages()
    {
        var main = Login();
        var series = main.ShowPanel<MissionInfoSeriesMgr>();
        series.Init(MissionMeta.Get(20002), false);
        Engine.Step();

        var icons = Field<RectTransform>(series, "IconParent").GetComponentsInChildren<Image>();
        // The series has three missions and 20002 is the second. So the row shows one finished,
        // one current and one next icon, matching the 2/3 text.
        Assert.Equal(new[] { "IconFinish", "IconCurrent", "IconNext" }, icons.Select(i => i.sprite.name));
        Assert.Equal("2/3", Text(series, "TypeText"));
        Assert.Equal("Series reward unlocked", Text(series, "SeriesPrizeInfo"));
        Assert.Equal("620 in rewards", Text(series, "SeriesPrizeText"));
        // Four series prize cells and four page markers are built. The first marker is a clone of
        // PageLong.
        Assert.Equal(4, Field<RectTransform>(series, "SeriesPrizeCellParent").childCount);
        Assert.Equal(4, Field<RectTransform>(series, "Scrollbar").childCount);
        Assert.Equal("PageLong(Clone)", Field<RectTransform>(series, "Scrollbar").GetChild(0).name);
    }

    [Fact]
    public void HistoryListsVotedMissionsAndRecyclesCellsOnScroll()
    {
        var main = Login();
        var history = main.ShowPanel<MissionHistoryMgr>();
        history.Init();
        Engine.Step();
        var content = Field<RectTransform>(history, "ContentRt");
        // Lists the visible cells in child order as prefab name plus the third word of the cell's
        // Name text. For example "Daily Mission 10001" gives 10001.
        System.Func<string[]> shown = () => content.Cast<Transform>().Select(c => c.name.Replace("(Clone)", "") + " " + Text(c.GetComponent<MissionHistoryCellBase>(), "Name").Split(' ')[2]).ToArray();
        // Missions still being voted on come first, with series missions in their own cell type,
        // followed by past missions. Only four cells exist, fewer than the seven entries.
        Assert.Equal(new[] { "VotingCell 10001", "VotingSeriesCell 20002", "VotingCell 30001", "PastSeriesCell 20001" }, shown());

        // The content is set to y 160 and stepped four times. Cells are recycled as the list
        // scrolls, and the window ends on the last four of the seven entries, 20001 to 10003.
        for (int i = 0; i < 4; i++)
        {
            content.localPosition = new Vector3(0, 160, 0);
            Engine.Step();
        }
        Assert.Equal(new[] { "PastSeriesCell 20001", "PastCell 30002", "PastCell 10002", "PastCell 10003" }, shown());
        // One step at y -160 moves the window up by one entry. 30001 returns at the top and 10003
        // drops off.
        content.localPosition = new Vector3(0, -160, 0);
        Engine.Step();
        Assert.Equal(new[] { "VotingCell 30001", "PastSeriesCell 20001", "PastCell 30002", "PastCell 10002" }, shown());

        // The first past cell is mission 30002. Its skip button opens the top-designs popup for
        // that mission.
        var past = content.GetComponentsInChildren<MissionHistoryPastCell>()[0];
        Field<Button>(past, "SkipBtn").onClick.Invoke();
        var top = main.GetComponentInChildren<PopupTopDesignMgr>();
        Assert.Equal("Normal Mission 30002", Text(top, "Name"));

        string few = Path.Combine(Data, "Mission.txt");
        // Only the first three lines of the mission table are written and reloaded. Init then has
        // to rebuild the list to three cells with no stale cells from the longer list.
        File.WriteAllLines(few, File.ReadLines(Path.Combine(Application.streamingAssetsPath, "Meta/Mission.txt")).Take(3));
        MissionMeta.Reload(few);
        history.Init();
        Engine.Step();
        Assert.Equal(new[] { "VotingCell 10001", "PastCell 10002", "PastCell 10003" }, shown());
    }

    [Fact]
    public void RecycledSeriesCellKeepsOneRowOfIcons()
    {
        var main = Login();
        var history = main.ShowPanel<MissionHistoryMgr>();
        history.Init();
        Engine.Step();
        var cell = history.GetComponentInChildren<MissionHistoryVotingSeriesCell>();

        // Init runs a second time on a cell that is already built. Three icons afterwards, one per
        // mission in the series, show the row is replaced rather than appended.
        cell.Init(MissionMeta.Get(20002));
        Engine.Step();

        Assert.Equal(3, Field<RectTransform>(cell, "IconParent").childCount);
        Assert.Equal("2/3", Text(cell, "MissionNumber"));
    }

    [Fact]
    public void TopDesignsPopupShowsTheMissionAndHides()
    {
        var main = Login();
        var top = main.ShowPopupPanel<PopupTopDesignMgr>();
        top.Init(MissionMeta.Get(20002));

        Assert.Equal("Series Mission 20002", Text(top, "Name"));
        Assert.Equal("Tokyo, Japan", Text(top, "Site"));
        Assert.Equal("SERIES", Text(top, "TypeText"));
        // The divider line and the top text both take the series colour from MissionTypeTool.
        var series = MissionTypeTool.GetColor(MissionType.MISSION_SERIES);
        Assert.Equal(series, Field<Image>(top, "Line").color);
        Assert.Equal(series, Field<Text>(top, "TopText").color);
        Field<Button>(top, "CloseBtn").onClick.Invoke();
        Assert.False(top.gameObject.activeSelf);
        // This reuses the same popup, since its back button is read from the earlier reference,
        // top. The close button and the back button each hide it.
        main.ShowPopupPanel<PopupTopDesignMgr>().Init(MissionMeta.Get(20002));
        Field<Button>(top, "BackBtn").onClick.Invoke();
        Assert.False(top.gameObject.activeSelf);
    }

    [Fact]
    public void MissionTypeToolGivesColourAndLabelPerType()
    {
        Assert.Equal("DAILY", MissionTypeTool.GetText(MissionType.MISSION_DAILY));
        Assert.Equal("NORMAL", MissionTypeTool.GetText(MissionType.MISSION_NORMAL));
        Assert.Equal("SERIES", MissionTypeTool.GetText(MissionType.MISSION_SERIES));
        // MISSION_NONE gives an empty label and a white colour. The other colours are 0 to 255
        // channels divided by 255; daily, for example, is 115, 210, 255.
        Assert.Equal(string.Empty, MissionTypeTool.GetText(MissionType.MISSION_NONE));
        Assert.Equal(new Color(115f / 255, 210f / 255, 1f, 1f), MissionTypeTool.GetColor(MissionType.MISSION_DAILY));
        Assert.Equal(new Color(1f, 211f / 255, 63f / 255, 1f), MissionTypeTool.GetColor(MissionType.MISSION_SERIES));
        Assert.Equal(Color.white, MissionTypeTool.GetColor(MissionType.MISSION_NONE));
    }
}
