// The start, login, the main screen, popups and the small services.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void ProgramStartsAndShowsTheLoggedInMainScreen()
    {
        // Runs the built program as a separate dotnet process. Standard output is read to the end
        // before waiting for exit, so a full output pipe cannot stall the child.
        var start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Example.dll")) { RedirectStandardOutput = true };
        using (var program = Process.Start(start))
        {
            string output = program.StandardOutput.ReadToEnd();
            program.WaitForExit();
            Assert.Equal(0, program.ExitCode);
            Assert.Contains("Logged in as user 10086", output);
            Assert.Contains("Main screen: page 2 (HomePage)", output);
            Assert.Contains("Exp 1250  Cash 8600  Diamonds 120  Keys 0", output);
        }
    }

    [Fact]
    public void LoginFillsThePlayerAndLoadsTheMainScene()
    {
        var main = Login();

        Assert.NotNull(main);
        // After login no LoginMgr object remains.
        Assert.Null(UnityEngine.Object.FindObjectOfType<LoginMgr>());
        var player = PlayerData.Instance;
        Assert.Equal(10086, player.UserId);
        Assert.Equal(1250, player.Exp);
        Assert.Equal(8600, player.Money);
        Assert.Equal(120, player.Diamond);
        // An item the player does not own reports 0.
        Assert.Equal(2, player.GetInventory(50001));
        Assert.Equal(3, player.GetInventory(50005));
        Assert.Equal(0, player.GetInventory(50002));
        // The saved works come back in this order, one entry per mission.
        Assert.Equal(new[] { 10002, 20001 }, System.Linq.Enumerable.Select(player.GetWorksAll(), w => w.missionId));
    }

    [Fact]
    public void PlayerEventsFireOnlyOnChangeAndTheHudFollows()
    {
        var main = Login();
        int raised = 0;
        // Counts only money change events.
        PlayerData.ChangedEventHandler count = () => raised++;
        PlayerData.Instance.OnMoneyChange += count;

        // Assigning the current value raises nothing. Only the change to 9100 counts, and the
        // other properties do not raise the money event.
        PlayerData.Instance.Money = 8600;
        Assert.Equal(0, raised);
        PlayerData.Instance.Money = 9100;
        PlayerData.Instance.Diamond = 7;
        PlayerData.Instance.Exp = 1300;
        PlayerData.Instance.Stamina = 4;
        PlayerData.Instance.OnMoneyChange -= count;

        Assert.Equal(1, raised);
        // The HUD follows each change. The Star label shows experience and the Key label shows
        // stamina.
        Assert.Equal("9100", main.m_Money.text);
        Assert.Equal("7", main.m_Diamond.text);
        Assert.Equal("1300", main.m_Star.text);
        Assert.Equal("4", main.m_Key.text);
    }

    [Fact]
    public void MainNavigationShowsPagesPanelsAndPopups()
    {
        var main = Login();
        Assert.True(main.m_MainPage[2].activeSelf);

        main.GotoMainPage(1);
        Assert.True(main.m_MainPage[1].activeSelf && main.m_PageSelectMark[1].activeSelf);
        // GotoMainPage switches both the page and its select mark. A main page shows no back
        // button.
        Assert.False(main.m_MainPage[2].activeSelf || main.m_PageSelectMark[2].activeSelf);
        Assert.False(main.m_BackButton.activeSelf);

        var history = main.ShowPanel<MissionHistoryMgr>();
        Assert.True(history.gameObject.activeSelf);
        Assert.False(main.m_MainPage[1].activeSelf);
        Assert.True(main.m_BackButton.activeSelf);
        // NavigationBack closes the panel and restores page 1. With nothing open, a second
        // NavigationBack leaves page 1 showing.
        main.NavigationBack();
        Assert.False(history.gameObject.activeSelf);
        Assert.True(main.m_MainPage[1].activeSelf);
        main.NavigationBack();
        Assert.True(main.m_MainPage[1].activeSelf);

        var top = main.ShowPopupPanel<PopupTopDesignMgr>();
        Assert.True(top.gameObject.activeSelf);
        // A newly shown popup is placed last under the popup root.
        Assert.Equal(main.m_PopupRoot.childCount - 1, top.transform.GetSiblingIndex());
        main.HidePopupPanel(top.gameObject);
        Assert.False(top.gameObject.activeSelf);
        // Passing a main page to HidePopupPanel leaves that page active.
        main.HidePopupPanel(main.m_MainPage[1]);
        Assert.True(main.m_MainPage[1].activeSelf);

        // Page 4 opens the house view at full scale with the event system enabled and the current
        // mission's text. Opening it a second time keeps it open, and one NavigationBack returns
        // to page 1.
        main.GotoMainPage(4);
        Assert.True(main.m_HouseView.gameObject.activeSelf);
        Assert.Equal(Vector3.one, main.m_HouseView.transform.localScale);
        Assert.True(EventSystem.current.enabled);
        Assert.Equal("Furnish the living room for mission 10001.", main.m_HouseView.m_MissionInfo.text);
        main.GotoMainPage(4);
        Assert.True(main.m_HouseView.gameObject.activeSelf);
        main.NavigationBack();
        Assert.True(main.m_MainPage[1].activeSelf && !main.m_HouseView.gameObject.activeSelf);
    }

    [Fact]
    public void PopupShowsTextsAndClosesBeforeItsCallback()
    {
        Login();
        var popups = PopupMgr.Instance;
        var calls = new List<string>();
        PopupCtrl ctrl = null;

        // The callback records the popup's scale. The later "enter 0" shows the popup is already
        // scaled to zero when its callback runs.
        popups.ShowPopup(3002, 3004, 5026, () => calls.Add("enter " + ctrl.transform.localScale.x));
        ctrl = popups.GetComponentInChildren<PopupCtrl>();
        Assert.Equal("Connection failed", ctrl.TitleText.text);
        Assert.Equal("Login refused", ctrl.InfoText.text);
        Assert.Equal("OK", ctrl.EnterBtnText.text);
        Assert.False(ctrl.LeftBtn.gameObject.activeSelf);
        ctrl.EnterBtn.onClick.Invoke();

        // The five-argument overload reuses the single popup at full scale. It hides the enter
        // button and shows the left and right buttons.
        popups.ShowPopup(3005, 3005, 5026, 5027, () => calls.Add("left"), () => calls.Add("right " + ctrl.transform.localScale.x));
        Assert.Single(popups.GetComponentsInChildren<PopupCtrl>());
        Assert.Equal(Vector3.one, ctrl.transform.localScale);
        Assert.False(ctrl.EnterBtn.gameObject.activeSelf);
        Assert.Equal("Retry", ctrl.RightBtnText.text);
        ctrl.RightBtn.onClick.Invoke();
        Assert.Equal(new[] { "enter 0", "right 0" }, calls);

        popups.ShowPopup(3002, 3002, 5028, null);
        // The close button only scales the popup to zero. The null enter callback then adds
        // nothing, so the count stays at 2.
        ctrl.CloseBtn.onClick.Invoke();
        Assert.Equal(Vector3.zero, ctrl.transform.localScale);
        ctrl.EnterBtn.onClick.Invoke();
        Assert.Equal(2, calls.Count);
    }

    [Fact]
    public void SetTextShowsItsTextContent()
    {
        var go = new GameObject("Label");
        go.AddComponent<Text>();
        go.AddComponent<SetText>().TextNumber = 5052;
        // After one step, text number 5052 shows as Back.
        Engine.Step();
        Assert.Equal("Back", go.GetComponent<Text>().text);
    }

    [Fact]
    public void EventManagerPostsToRegisteredHandlers()
    {
        var events = EventManager.Instance();
        var got = new List<object>();
        EventManager.EventHandler first = args => got.Add(args[0]);
        EventManager.EventHandler second = args => got.Add("second " + args.Length);
        EventManager.EventHandler once = null;
        // This handler unregisters itself during a post. The handler after it still runs in that
        // same post, and this one is gone from the next.
        once = args => { got.Add("once"); events.UnRegisterEvent("saved", once); };
        events.RegisterEvent("saved", first);
        events.RegisterEvent("saved", once);
        events.RegisterEvent("saved", second);

        events.PostEvent("saved", 7, "x");
        events.UnRegisterEvent("saved", first);
        events.PostEvent("saved", 8);
        events.PostEvent("other", 9);
        events.Destroy();
        events.PostEvent("saved", 10);

        // The first post gives 7, once and "second 2". After first is removed, the next post gives
        // only "second 1". The unused event and the post after Destroy add nothing.
        Assert.Equal(new object[] { 7, "once", "second 2", "second 1" }, got);
    }

    [Fact]
    public void CoroutineManagerRunsCoroutinesUntilDestroyed()
    {
        CoroutineManager.DestroyCoroutineManager();
        // Destroying and then initialising gives a fresh instance that still exists after a step.
        CoroutineManager.InitCoroutineManager();
        Assert.NotNull(CoroutineManager.instance);
        Engine.Step();
        var manager = CoroutineManager.instance;
        Assert.NotNull(manager);

        int steps = 0;
        manager.StartCoroutine(Count(() => steps++));
        Engine.Step();
        CoroutineManager.DestroyCoroutineManager();
        Engine.Step();
        // Two more steps follow the destroy, yet the count stays at 3. So the coroutine stops
        // along with its manager.
        Engine.Step();

        Assert.Null(CoroutineManager.instance);
        // The comparison uses Unity's overloaded equality, which is true for a destroyed object
        // even though the reference is kept.
        Assert.True(manager == null);
        Assert.Equal(3, steps);
        // A new manager is created so later code finds an instance.
        CoroutineManager.InitCoroutineManager();
    }

    /// <summary>
    /// Calls step and yields null forever, one call each time the coroutine is resumed.
    /// </summary>
    static IEnumerator Count(Action step)
    {
        while (true)
        {
            step();
            yield return null;
        }
    }
}
