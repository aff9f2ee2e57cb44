// The house view (open, slots, furniture, conditions, finish) and its helpers.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each test logs in from GameTest's fresh scene and then drives the house view through button
/// onClick events and public methods, so the checks follow what a player's input would trigger.
/// </summary>
public class HouseViewTests : GameTest
{
    /// <summary>
    /// Set by Enter; tests that navigate back or look up panels under the main UI read it after
    /// Enter has run, and it stays null in tests that never call Enter.
    /// </summary>
    MainUI m_main;

    /// <summary>
    /// The single step after EnterMission lets the view finish opening before any field is read;
    /// later EnterMission calls in the same test keep using this same HouseView object.
    /// </summary>
    HouseView Enter(int missionId)
    {
        m_main = Login();
        m_main.EnterMission(missionId);
        Engine.Step();
        return m_main.m_HouseView;
    }

    /// <summary>
    /// Inactive bubbles are included because a filled slot hides its bubble; lookup is by m_index,
    /// not by order, and First throws if no bubble has that index.
    /// </summary>
    static HouseViewBubble Bubble(HouseView view, int index)
    {
        return view.m_HouseViewImage.GetComponentsInChildren<HouseViewBubble>(true).First(b => b.m_index == index);
    }

    /// <summary>
    /// Labels can be inactive, so inactive children are searched as well; First throws when the
    /// index is absent.
    /// </summary>
    static HouseViewLabel Label(HouseView view, int index)
    {
        return view.m_HouseViewImage.GetComponentsInChildren<HouseViewLabel>(true).First(b => b.m_index == index);
    }

    /// <summary>
    /// Without includeInactive, only active cells are returned, so cells hidden by the type or tag
    /// filter drop out of the ids and counts the tests compare.
    /// </summary>
    static FurnitureGrid[] Grids(FurnitureList list)
    {
        return list.GetComponentsInChildren<FurnitureGrid>();
    }

    /// <summary>
    /// FindObjectsOfType only sees active objects, so this returns null both when the furniture was
    /// never placed and when the view hides it.
    /// </summary>
    static GameObject Furniture(int id)
    {
        return UnityEngine.Object.FindObjectsOfType<FurnitureObject>().Select(f => f.gameObject).FirstOrDefault(f => f.GetComponent<FurnitureObject>().m_id == id);
    }

    /// <summary>Selects the slot by its bubble and the furniture by its cell, as a player would.</summary>
    static void Place(HouseView view, int slot, int furnitureId)
    {
        // The bubble is clicked first so the shop list is filtered for that slot before the cell
        // is looked up.
        Bubble(view, slot).GetComponent<Button>().onClick.Invoke();
        // Taken from the shop list even when the player owns a copy; First throws if the slot's
        // filter does not offer this id.
        var grid = Grids(view.m_FurnitureListShop).First(g => g.m_id == furnitureId);
        grid.GetComponent<Button>().onClick.Invoke();
        // One step lets the placement finish, including any furniture load, before the caller
        // asserts.
        Engine.Step();
    }

    [Fact]
    public void OpeningTheSceneHousePairsSlotsBubblesAndLabels()
    {
        var view = Enter(10001);

        Assert.True(view.gameObject.activeSelf);
        Assert.Equal("Furnish the living room for mission 10001.", view.m_MissionInfo.text);
        // Progress reads against two conditions, and the third condition row is expected to stay
        // hidden for this mission.
        Assert.Equal("0/2", view.m_MissionProgress.text);
        Assert.False(view.m_ConditionDesc[2].gameObject.activeSelf);
        Assert.False(view.m_ButtonFinish.activeSelf);
        // Only active bubbles are listed, so all four start visible; 101 is the index MetaTests
        // shows IsSlotOptinal reports as optional.
        Assert.Equal(new[] { 1, 2, 3, 101 }, view.m_HouseViewImage.GetComponentsInChildren<HouseViewBubble>().Select(b => b.m_index));
        Assert.Equal(new[] { 602 }, Bubble(view, 2).m_type);
        Assert.False(Label(view, 1).gameObject.activeSelf);
        Assert.True(Bubble(view, 1).m_Normal.activeSelf);
        // The overlay's texture is also the house camera's target texture, and that camera is
        // expected to be disabled right after opening.
        Assert.Equal(1024, view.m_HouseViewImage.texture.width);
        Assert.Same(view.m_HouseViewImage.texture, view.m_camera.targetTexture);
        Assert.False(view.m_camera.enabled);

        // Leaving and entering again finds the scene house's overlay once more.
        m_main.NavigationBack();
        m_main.EnterMission(10001);
        Engine.Step();
        Place(view, 1, 50001);
        Assert.True(Bubble(view, 1).m_Selected.activeSelf);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void OpeningByDownloadRunsTheCallbackEvenWhenTheBundleIsMissing()
    {
        var main = Login();
        var view = main.m_HouseView;
        var events = EventSystem.current;
        // With m_HouseRoot cleared, opening mission 10002 is expected to fetch the house as a
        // bundle and instantiate house_bedroom.
        view.m_HouseRoot = null;
        main.EnterMission(10002);
        // Input is blocked at once by disabling the event system and only comes back through the
        // load callback; the test fails if StepUntil reports false.
        Assert.False(events.enabled);
        Assert.True(Engine.StepUntil(() => events.enabled));
        Assert.NotNull(GameObject.Find("house_bedroom(Clone)"));
        Assert.Equal(Vector3.one, view.transform.localScale);

        // A house URL with no bundle behind it must still reach the callback that re-enables
        // input, without logging exceptions.
        view.m_HouseURL = "file:///nowhere/";
        main.EnterMission(10001);
        Assert.True(Engine.StepUntil(() => events.enabled));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void SelectingASlotFiltersTheListsByTypeAndTags()
    {
        var view = Enter(10001);
        Bubble(view, 1).GetComponent<Button>().onClick.Invoke();

        Assert.True(view.m_FurnitureList.activeSelf && view.m_TagList.gameObject.activeSelf);
        Assert.True(Bubble(view, 1).m_Selected.activeSelf);
        // The owned list holds only what the player has for slot 1's type, while the shop offers
        // every item of that type.
        Assert.Equal(new[] { 50001 }, Grids(view.m_FurnitureListOwned).Select(g => g.m_id));
        Assert.Equal(new[] { 50001, 50002 }, Grids(view.m_FurnitureListShop).Select(g => g.m_id));
        // 50002 is listed but cannot be selected and is drawn with the Gray material; the placing
        // test shows clicking it places nothing.
        var big = Grids(view.m_FurnitureListShop)[1];
        Assert.False(big.m_CanSelect);
        Assert.Equal("Gray", big.m_Icon.material.name);
        // The player starts with two copies of 50001; placing one drops this to 1 in the next
        // test.
        Assert.Equal("2", Grids(view.m_FurnitureListOwned)[0].m_CountText.text);
        Assert.Equal("30", big.m_Price.text);
        // The icon texture arrives asynchronously, and width 24 identifies the loaded image.
        Assert.True(Engine.StepUntil(() => big.m_Icon.texture != null));
        Assert.Equal(24, big.m_Icon.texture.width);

        // Class tag 102 narrows both lists, emptying the owned one; clearing the tag brings back
        // both shop cells.
        view.m_TagList.AddClassTag(102);
        Assert.Empty(Grids(view.m_FurnitureListOwned));
        Assert.Equal(new[] { 50002 }, Grids(view.m_FurnitureListShop).Select(g => g.m_id));
        view.m_TagList.ClearClassTag();
        Assert.Equal(2, Grids(view.m_FurnitureListShop).Length);
    }

    [Fact]
    public void PlacingAndClearingFurnitureKeepsTheCounts()
    {
        var view = Enter(10001);
        Bubble(view, 1).GetComponent<Button>().onClick.Invoke();
        var big = Grids(view.m_FurnitureListShop).First(g => g.m_id == 50002);
        big.GetComponent<Button>().onClick.Invoke();
        // Clicking the unselectable cell leaves CurrentFurnitureId at 0 and only shows its m_Large
        // marker.
        Assert.Equal(0, view.CurrentFurnitureId);
        Assert.True(big.m_Large.activeSelf);

        Place(view, 1, 50001);
        var sofa = Furniture(50001);
        Assert.Equal(new Vector3(-4, 0, 4.75f), sofa.transform.position);
        // One owned copy is used, so the count goes from 2 to 1 and the cell stays marked
        // selected.
        Assert.Equal("1", Grids(view.m_FurnitureListOwned)[0].m_CountText.text);
        Assert.True(Grids(view.m_FurnitureListOwned)[0].m_IsSelected);
        Assert.False(Bubble(view, 1).gameObject.activeSelf);
        Assert.False(Label(view, 1).gameObject.activeSelf);

        // Swapping 50003 out for 50004 shows slot 2's label, and 50003 is counted once after being
        // swapped out.
        Place(view, 2, 50003);
        Place(view, 2, 50004);
        Assert.True(Label(view, 2).gameObject.activeSelf);
        Assert.Equal(1, view.GetFurnitureCount(50003));
        Place(view, 2, 50003);
        Bubble(view, 2).GetComponent<Button>().onClick.Invoke();
        Assert.False(Grids(view.m_FurnitureListShop).First(g => g.m_id == 50004).m_Purchase.activeSelf);

        // Placing the same item on a slot that already holds it clears the slot: the sofa is
        // destroyed, nothing is current and the owned count returns to 2.
        Place(view, 1, 50001);
        // Unity's overloaded == treats a destroyed object as null, which Assert.Null would not, so
        // the comparison is done here.
        Assert.True(sofa == null);
        Assert.Equal(0, view.CurrentFurnitureId);
        Assert.Equal(2, view.GetFurnitureCount(50001));
        Bubble(view, 1).GetComponent<Button>().onClick.Invoke();
        Assert.Equal("2", Grids(view.m_FurnitureListOwned)[0].m_CountText.text);
    }

    [Fact]
    public void SelectingAnotherSlotWhileAnItemDownloadsKeepsIt()
    {
        var view = Enter(10001);
        Bubble(view, 1).GetComponent<Button>().onClick.Invoke();
        Grids(view.m_FurnitureListShop).First(g => g.m_id == 50001).GetComponent<Button>().onClick.Invoke();
        // Without a step the item is still downloading, so slot 1 shows its loading state.
        Assert.True(Bubble(view, 1).m_Loading.activeSelf);

        // Slot 2 is chosen before the download finishes; after the step the sofa must still land
        // in slot 1 and hide its bubble.
        Bubble(view, 2).GetComponent<Button>().onClick.Invoke();
        Engine.Step();

        Assert.NotNull(Furniture(50001));
        Assert.False(Bubble(view, 1).gameObject.activeSelf);
    }

    [Fact]
    public void FinishButtonNeedsEveryConditionAndRequiredSlot()
    {
        var view = Enter(10001);
        Place(view, 1, 50001);
        Place(view, 2, 50003);

        // Both conditions report complete after slots 1 and 2, yet finish stays hidden while slot
        // 3 is empty.
        Assert.Equal("2/2", view.m_MissionProgress.text);
        Assert.Equal("2/2", view.m_ConditionDesc[0].m_TagFinishEnd.GetComponent<Text>().text);
        Assert.Equal("Nordic Home", view.m_ConditionDesc[0].m_TagFinish0.GetComponent<Text>().text);
        Assert.True(view.m_ConditionDesc[1].m_Finish.activeSelf);
        Assert.False(view.m_ButtonFinish.activeSelf);

        Place(view, 3, 50005);
        Assert.True(view.m_ButtonFinish.activeSelf);
        // 50005 sits on top of 50003: its position is 50003's plus 0.8 up, and 0.8 is the y of
        // 50003's FurnitureSize (1.2, 0.8, 0.8) in MetaTests.
        Assert.Equal(Furniture(50003).transform.position + new Vector3(0, 0.8f, 0), Furniture(50005).transform.position);
        Assert.NotEqual(new Vector2(100, 0), (Bubble(view, 3).transform as RectTransform).anchoredPosition);
    }

    [Fact]
    public void HidingAndShowingFurnitureShowsItAgain()
    {
        var view = Enter(10001);
        Place(view, 1, 50001);
        var overlay = view.m_HouseViewImage.GetComponent<HouseViewImage>().m_HouseUI.gameObject;
        var sofa = Furniture(50001);

        view.ShowFurniture(false);
        // Hiding affects both the overlay and the placed furniture, and it shows m_ButtonShow so
        // the player can bring them back.
        Assert.False(overlay.activeSelf || sofa.activeSelf);
        Assert.True(view.m_ButtonShow.activeSelf);
        view.ShowFurniture(true);

        Assert.True(overlay.activeSelf && sofa.activeSelf);
        Assert.False(view.m_ButtonShow.activeSelf);
    }

    [Fact]
    public void SelectingAConditionPicksItsSlotAndTags()
    {
        var view = Enter(30001);
        view.SelectMissionCondition(0);

        // Condition 0 of mission 30001 selects slot 2 and filters the shop down to 50003.
        Assert.Equal(2, view.CurrentSlot);
        Assert.Equal(new[] { 50003 }, Grids(view.m_FurnitureListShop).Select(g => g.m_id));
        // An index past the conditions throws nothing and leaves the current slot unchanged.
        view.SelectMissionCondition(7);
        Assert.Equal(2, view.CurrentSlot);

        Grids(view.m_FurnitureListShop)[0].GetComponent<Button>().onClick.Invoke();
        Engine.Step();
        Assert.Equal("2/2", view.m_MissionProgress.text);
        Assert.True(view.m_ConditionDesc[0].m_Finish.activeSelf);
    }

    [Fact]
    public void FinishingOpensTheEnteredPanelWithRewards()
    {
        var view = Enter(10001);
        Place(view, 1, 50001);
        Place(view, 2, 50003);
        view.FinishMission();
        // The panel is already present right after FinishMission; one step runs before its texts
        // are read.
        var panel = m_main.GetComponentInChildren<DesignEnteredPanel>();
        Engine.Step();

        // The expected wait is a fixed UTC moment plus 2,000,000,000 seconds minus now; only Days
        // and Hours reach the text, so the two readings agree unless an hour boundary passes
        // between them.
        var left = new DateTime(2026, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(2000000000) - DateTime.UtcNow;
        Assert.Equal(string.Format("Results will be ready in {0} Day, {1} Hours.", left.Days, left.Hours), panel.m_Time.text);
        Assert.Equal("+$1,600", panel.m_Score.text);
        Assert.Equal("+200", panel.m_Money.text);
        Assert.Equal("+5", panel.m_Diamond.text);
        // Color32 is cast to Color so both sides have the same type; each channel becomes n/255.
        Assert.Equal((Color)new Color32(115, 210, 255, 255), panel.m_TitleBk.color);
        Assert.False(panel.m_SeriesMission.activeSelf);
        // The panel shows the same render texture object the house view draws into, not a copy.
        Assert.Same(view.m_HouseViewImage.texture, panel.m_HouseImage.texture);

        panel.SelectPreInput(1);
        Assert.Equal("Bright Nest", panel.m_Input.text);
        Assert.True(panel.m_PreInputSelectMark[1].activeSelf);
        // Typing a custom name clears the preset's mark and turns that preset's text gray.
        panel.m_Input.onEndEdit.Invoke("Mine");
        Assert.False(panel.m_PreInputSelectMark[1].activeSelf);
        Assert.Equal((Color)new Color32(109, 109, 109, 255), panel.m_PreInputText[1].color);
    }

    [Fact]
    public void MissionDetailShowsCountsAndReachesTheView()
    {
        var view = Enter(10001);
        Place(view, 1, 50001);
        view.ShowMissionDetail();
        var detail = m_main.GetComponentInChildren<MissionPlayDetail>();

        // With only slot 1 filled, the first condition counts one of its two parts.
        Assert.Equal("1/2", detail.m_ConditionDesc[0].m_TagUnfinishEnd.GetComponent<Text>().text);
        Assert.False(detail.m_ButtonFinish.gameObject.activeSelf || detail.m_ConditionDesc[2].gameObject.activeSelf);
        // Clicking a condition row closes the detail and selects that condition's slot, here slot
        // 1.
        detail.m_ConditionDesc[1].GetComponent<Button>().onClick.Invoke();
        Assert.False(detail.gameObject.activeSelf);
        Assert.Equal(1, view.CurrentSlot);

        Place(view, 2, 50003);
        Place(view, 3, 50005);
        view.ShowMissionDetail();
        Assert.True(detail.m_ButtonFinish.gameObject.activeSelf);
        // Finishing from the detail opens the same entered panel as FinishMission; != uses Unity's
        // null check.
        detail.m_ButtonFinish.onClick.Invoke();
        Assert.True(m_main.GetComponentInChildren<DesignEnteredPanel>() != null);
    }

    [Fact]
    public void FurnitureListsFitTheScrollViewAndMarkTheirPage()
    {
        var view = Enter(10001);
        Bubble(view, 1).GetComponent<Button>().onClick.Invoke();
        var scroll = view.m_FurnitureList.GetComponentInChildren<ScrollRect>();
        var grid = Grids(view.m_FurnitureListShop)[1];
        (scroll.transform as RectTransform).sizeDelta = new Vector2(1000, 100);
        // The step lets the layout rerun after the scroll view's resize, before cell and icon
        // sizes are checked.
        Engine.Step();

        Assert.Equal(new Vector2(75, 100), view.m_FurnitureListShop.GetComponent<GridLayoutGroup>().cellSize);
        Assert.Equal(new Vector2(75, 100), (grid.transform as RectTransform).rect.size);
        Assert.Equal(60, grid.m_Icon.rectTransform.rect.height);

        var marks = scroll.GetComponent<FurnitureScroll>();
        scroll.content.sizeDelta = new Vector2(1000, 500);
        marks.m_ShopList.sizeDelta = new Vector2(1000, 300);
        marks.SelectPage(0);
        Engine.Step();
        Assert.True(marks.m_MarkOwned.activeSelf && !marks.m_MarkShop.activeSelf);
        // The scroll position changes at once, to within 3 decimals, but the page marks only
        // switch after the next step.
        marks.SelectPage(1);
        Assert.Equal(0.5f, scroll.verticalNormalizedPosition, 3);
        Engine.Step();
        Assert.True(marks.m_MarkShop.activeSelf && !marks.m_MarkOwned.activeSelf);
    }

    [Fact]
    public void SlotAlignsItsFurnitureSizeChild()
    {
        var slot = new GameObject("Slot").AddComponent<FurnitureSlot>();
        slot.transform.position = new Vector3(1, 0, 1);
        slot.transform.rotation = Quaternion.Euler(0, 90, 0);
        slot.m_width = 4;
        slot.m_length = 2;
        var size = new GameObject("Model").AddComponent<FurnitureSize>();
        size.transform.SetParent(slot.transform);
        size.size = new Vector3(2, 1, 1);

        // The expected point fits a local offset of (1, 0, 0.5): x = 4/2 − 2/2 and z = 2/2 − 1/2.
        // Rotating 90° about y turns it into world (0.5, 0, −1), and added to (1, 0, 1) that gives
        // (1.5, 0, 0).
        slot.m_align = FurnitureSlot.EAlignment.RightFront;
        slot.UpdateAlignment();

        // Vector3 == compares approximately, which tolerates float error after the rotation, where
        // Assert.Equal would compare exactly.
        Assert.True(size.transform.position == new Vector3(1.5f, 0, 0));
    }

    [Fact]
    public void BundlePreviewPlacesTheLoadedObject()
    {
        var preview = new GameObject("Preview").AddComponent<BuddlePreview>();
        preview.m_path = Path.Combine(Scenes.RepoRoot(), "Assets", "Web", "bundle");
        preview.m_position = new GameObject("Spot").transform;
        preview.m_position.position = new Vector3(2, 0, 3);
        preview.m_nameInput = new GameObject("Name").AddComponent<InputField>();
        preview.m_nameInput.text = "lamp_b";

        preview.loadBuddle();
        Assert.True(Engine.StepUntil(() => GameObject.Find("lamp_b(Clone)") != null));
        Assert.Equal(new Vector3(2, 0, 3), GameObject.Find("lamp_b(Clone)").transform.position);
        // m_www is private, so it is read through GameTest.Field; its assetBundle is expected to
        // be null once the object has been placed.
        Assert.True(Field<WWW>(preview, "m_www").assetBundle == null);
    }

    [Fact]
    public void CoverChangesOnEveryLaunchAndWraps()
    {
        // Deleting the stored cover name restarts the rotation, so the first launch's cover is
        // predictable.
        File.Delete(Path.Combine(Application.temporaryCachePath, "CoverName.txt"));
        var widths = new int[3];
        for (int i = 0; i < 3; i++)
        {
            var image = new GameObject("Cover").AddComponent<Image>();
            image.gameObject.AddComponent<CoverMgr>();
            Assert.True(Engine.StepUntil(() => image.sprite != null));
            widths[i] = image.sprite.texture.width;
        }
        // Each new CoverMgr takes the next cover; the third launch shows one of the first cover's
        // width, so the sequence wraps.
        Assert.Equal(new[] { 16, 32, 16 }, widths);
    }

    [Fact]
    public void CaptureCallsBackWithATextureOfTheAskedSize()
    {
        var camera = new GameObject("Camera").AddComponent<Camera>();
        var capture = camera.gameObject.AddComponent<CaptureScreen>();
        // One step is needed before CaptureScreen.current can be used.
        Engine.Step();
        Texture2D got = null;

        CaptureScreen.current.Capture(new Rect(0, 0, 320, 200), 320, 200, texture => got = texture);
        // The callback runs during this render, so got is set synchronously without stepping.
        camera.Render();

        Assert.Equal(320, got.width);
        Assert.Equal(200, got.height);
    }
}
