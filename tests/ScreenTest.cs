/*
 * Plays the menu screens through typed commands sent to Do and reads them back from the "show"
 * text. That text lists each panel with its text fields and, after "on:", its active child roots.
 * Load starts the scene, optionally with Configure overrides. Because transitions are animated,
 * "wait N" advances time before the next screen is inspected. Progress is seeded with DataManager
 * commands before each test navigates.
 */
using System.Linq;
using TheNextFlow.UnityPlugins;
using UnityEngine;
using Xunit;

/// <summary>
/// The screens around the board, each played from the example's typed lines.
/// </summary>
public class ScreenTest : SceneTest
{
    [Fact]
    public void InputMaskIsUpDuringATransitionAndBlocksTaps()
    {
        Load();
        Do("UIManager.OnClickStartToMode");
        // While the start-to-mode transition runs, the mask is up and a tap is refused with a
        // "blocked" reply, so no guide panel opens. After three seconds the mask is gone.
        Assert.Contains("UInputMask | on: Mask", Do("show"));
        Assert.StartsWith("blocked: the input mask is up", Do("UIManager.ShowGuidePanel"));
        Assert.Null(Active<GuidePanel>());
        Do("wait 3");
        Assert.DoesNotContain("on: Mask", Do("show"));
    }

    [Fact]
    public void ModesShowStarsAndLocksOpenTheirLevelsAndGoBack()
    {
        Load();
        // Three Easy levels with one star each give a total of 3. The first mode shows 3/10, and
        // the third mode stays on LockRoot because it needs 6 stars.
        Do("DataManager.SaveData Easy 0 1", "DataManager.SaveData Easy 1 1", "DataManager.SaveData Easy 2 1");
        Do("UIManager.OnClickStartToMode", "wait 3");
        Assert.StartsWith("ModePanel TextStar=3\n  ModeItem TextLevel=3/10 | on: UnLockRoot\n  ModeItem TextLevel=0/5 | on: UnLockRoot\n  ModeItem TextLevel=0/5 TextNeedStar=6 | on: LockRoot\n", Do("show").Replace("\r", ""));

        // Tapping the locked mode only reports that the button is disabled, and the mode panel
        // stays open.
        Assert.Equal("ModeItem#3.Btn is disabled", Do("ModeItem#3.Btn", "wait 3").Trim());
        Assert.StartsWith("ModePanel", Do("show"));
        // Three more stars bring the total to 6. The panel is left and reopened so it redraws with
        // the new total, and then the third mode opens.
        Do("DataManager.SaveData Easy 3 1", "DataManager.SaveData Easy 4 1", "DataManager.SaveData Easy 5 1", "UIManager.OnClickModeToStart", "wait 3", "UIManager.OnClickStartToMode", "wait 3", "ModeItem#3.Btn", "wait 3");
        string levels = Do("show");
        Assert.StartsWith("LevelPanel TextStar=0/5", levels);
        // With 0 of 5 stars in that mode, four of its five level items are locked, including level
        // 5, which leaves only the first one open.
        Assert.Equal(4, levels.Split('\n').Count(line => line.Contains("LevelItem") && line.EndsWith("on: Lock")));
        Assert.Contains("LevelItem TextLevel=5 | on: Lock", levels);

        Do("UIManager.OnClickLevelToMode", "wait 3");
        Assert.StartsWith("ModePanel", Do("show"));
        Do("UIManager.OnClickModeToStart", "wait 3");
        Assert.StartsWith("StartPanel\n", Do("show").Replace("\r", ""));
    }

    [Fact]
    public void CompletePaysCoinsCountsTheStarAndShowsUnlocks()
    {
        Load();
        Do("DataManager.SaveData Easy 1 1", "DataManager.SaveData Easy 2 1");
        // Easy levels 1 and 2 are already starred, so winning level 1 shows a total of 3. The 10
        // earned coins stay pending in CurrentMoney while the mode unlock is shown first.
        Win(1, 1);
        string screen = Do("show");
        Assert.Contains("CompletePanel TextTotalMoney=0 TextTotalStar=3 CurrentMoney=10 | on: ShowMoneyRoot", screen);
        Assert.Contains("UnlockPanel | on: Light UnlockModeRoot", screen);

        Do("UnlockPanel.BtnClose", "wait 1");
        Assert.Contains("UnlockPanel | on: Light UnlockRoleRoot", Do("show"));
        // Closing the mode unlock brings up the role unlock, and face 8 is already saved as
        // unlocked at that moment.
        Assert.Equal(1, DataManager.GetFaceDataWithId(8).UnLock);

        Do("wait 4", "UnlockPanel.BtnClose", "CompletePanel.onClickConinue");
        // Continuing moves the pending 10 coins into the total and into saved gold.
        Assert.Contains("CompletePanel TextTotalMoney=10 TextTotalStar=3\n", Do("show").Replace("\r", ""));
        Assert.Equal(10, DataManager.GetGold());
        Do("CompletePanel.BackMenu", "wait 3");
        Assert.StartsWith("ModePanel TextStar=3", Do("show"));
    }

    [Fact]
    public void RatePromptComesAtTheListedStarTotalOnly()
    {
        Load();
        Do("DataManager.SaveData Easy 1 1", "DataManager.SaveData Easy 2 1");
        Win(1, 1);
        // Reaching 3 stars triggers one review request. Replaying Easy level 2, which is already
        // starred, ends on the complete panel without triggering another.
        Assert.Equal(1, NativeReviewRequest.Requests);
        Do("CompletePanel.onClickConinue", "CompletePanel.onClickConinue", "wait 2");
        Do(Solution(Mode.Easy, 2));
        Do("wait 2");
        Assert.NotNull(Active<CompletePanel>());
        Assert.Equal(1, NativeReviewRequest.Requests);
    }

    [Fact]
    public void HintShopSellsHintsForCoinsOrAVideoThenCloses()
    {
        Load("Configure.GuideLevel=0");
        Do("UIManager.ShowTipsPanel", "wait 1");
        // With GuideLevel at 0 the shop opens straight away and lists two coin offers (+1 for 20
        // and +5 for 80) and one video offer.
        Assert.Contains("TipsPanel TextGold=0 | on: Root\n  TipsItem TextTipsCount=+1 TextGoldValue=+20 | on: BuyRoot\n  TipsItem TextTipsCount=+5 TextGoldValue=+80 | on: BuyRoot\n  TipsItem TextTipsCount=+1 | on: AdsRoot\n", Do("show").Replace("\r", ""));

        Do("TipsItem#2.OnClickGold");
        // With 0 gold the +5 purchase only raises the alert, and tips stay at the starting 3.
        Assert.Equal("Hello: Money is no enough", MobileNativePopups.LastAlert);
        Assert.Equal(3, DataManager.GetTips());

        // The debug money button supplies enough gold, so the purchase adds 5 tips, for 8. Closing
        // the reward panel also closes the shop.
        Do("DebugRoot.onClickMoney", "TipsItem#2.OnClickGold", "wait 2");
        Assert.Equal(8, DataManager.GetTips());
        Assert.Contains("UnlockPanel TextTips=+5", Do("show"));
        Do("UnlockPanel.BtnClose");
        Assert.Null(Active<TipsPanel>());

        // A skipped video grants nothing. Only a finished one adds a tip, taking the count to 9.
        Do("UIManager.ShowTipsPanel", "ShowAdPlacementContent.WatchTo Skipped", "TipsItem#3.OnClickAds", "wait 2");
        Assert.Equal(8, DataManager.GetTips());
        Do("ShowAdPlacementContent.WatchTo Finished", "TipsItem#3.OnClickAds", "wait 2", "UnlockPanel.BtnClose");
        Assert.Equal(9, DataManager.GetTips());
        Assert.Null(Active<TipsPanel>());

        // With every ad network shut down, the video offer is not shown at all.
        AdsMediation.Instance.IsShutDownAll = true;
        Do("UIManager.ShowTipsPanel", "wait 1");
        Assert.DoesNotContain("AdsRoot", Do("show"));
    }

    [Fact]
    public void HelpPopupOpensAndCloses()
    {
        Load();
        Do("UIManager.ShowGuidePanel");
        Assert.NotNull(Active<GuidePanel>());
        Do("GuidePanel.OnClickClosed", "wait 1");
        Assert.Null(Active<GuidePanel>());
    }

    [Fact]
    public void DebugPanelChangesSavedProgressAndCloses()
    {
        Load();
        Do("DataManager.SaveData Easy 0 1", "DataManager.UnLockFaceDataWithID 10", "DataManager.ChangeTips 5", "DebugRoot.onClickMoney");
        // The debug money button sets gold to exactly 9999999 rather than adding to it.
        Assert.Equal(9999999, DataManager.GetGold());
        Do("DebugRoot.OnClickResetLevel");
        Assert.Equal(0, DataManager.GetAllStar());
        Do("DataManager.SaveData Easy 0 1", "DebugRoot.onClickResetAll");
        // Reset-all clears stars, gold and face unlocks and returns tips to the starting 3.
        Assert.Equal(new[] { 0, 0, 3, 0 }, new[] { DataManager.GetAllStar(), DataManager.GetGold(), DataManager.GetTips(), DataManager.GetFaceDataWithId(10).UnLock });
        Do("DebugRoot.OnClickClosed");
        Assert.Null(Active<DebugRoot>());
    }

    [Fact]
    public void SavedProgressSurvivesARestart()
    {
        Load();
        // Tips start at 3, so -1 leaves 2. Gold starts at 0, so the total becomes 42.
        Do("DataManager.SaveData Hard 2 1", "DataManager.ChangGold 42", "DataManager.ChangeTips -1", "DataManager.UnLockFaceDataWithID 10");
        Do("StartPanel.OnClickSound", "DataManager.SetRemoveAd", "DataManager.SetGuide 1");

        Load();
        Assert.Equal(1, DataManager.GetData(Mode.Hard).GetLevel(2));
        Assert.Equal(new[] { 42, 2, 1, 0, 1, 1 }, new[] { DataManager.GetGold(), DataManager.GetTips(), DataManager.GetFaceDataWithId(10).UnLock, DataManager.GetSound(), DataManager.GetRemoveAd(), DataManager.GetGuide() });
        Assert.True(AdsMediation.Instance.removeads);
        // Sound was switched off before the restart, so the reloaded scene plays nothing.
        Assert.Empty(AudioSource.Heard);
    }

    [Fact]
    public void InspectorSwitchesOpenModesUnlockFacesAndQuitAfterLevelTen()
    {
        Load("Configure.OpenAllLevel=true", "Configure.FaceAllUnlock=true", "Configure.testShutdownapp=true");
        bool quit = false;
        Application.quitting += () => quit = true;
        Do("UIManager.OnClickStartToMode", "wait 3");
        // OpenAllLevel unlocks all three modes, and FaceAllUnlock marks faces 1 to 10 as unlocked
        // without any stars.
        Assert.Equal(3, Do("show").Split('\n').Count(line => line.Contains("ModeItem") && line.EndsWith("on: UnLockRoot")));
        Assert.All(Enumerable.Range(1, 10), id => Assert.Equal(1, DataManager.GetFaceDataWithId(id).UnLock));

        Do("ModeItem#1.Btn", "wait 3", "LevelItem#10.Btn", "wait 2");
        Do(Solution(Mode.Easy, 10));
        Do("wait 2", "CompletePanel.onClickConinue");
        // With testShutdownapp set, finishing Easy level 10 quits the application only on the
        // second continue, not the first.
        Assert.False(quit);
        Do("CompletePanel.onClickConinue");
        Assert.True(quit);
    }

    [Fact]
    public void BackgroundAnimatesScrollsAndPulses()
    {
        Load();
        Spine.AnimationState tracks = Active<Spine.Unity.SkeletonAnimation>().AnimationState;
        Assert.Equal(("play1", true, "frog", true), (tracks.GetCurrent(0).AnimationName, tracks.GetCurrent(0).Loop, tracks.GetCurrent(1).AnimationName, tracks.GetCurrent(1).Loop));

        Do("wait 60");
        // After 60 seconds the three scrolling parts are still 19.2 apart and the rightmost lies
        // within 0 to 19.2, so the strip wraps around instead of drifting away.
        float[] xs = Active<OffsetScene>().ListObject.Select(part => part.transform.position.x).OrderBy(x => x).ToArray();
        Assert.Equal(19.2f, xs[1] - xs[0], 2);
        Assert.Equal(19.2f, xs[2] - xs[1], 2);
        Assert.InRange(xs[2], 0, 19.2f);

        StartLevel(1, 1);
        // A touch spawns a Temp pulse whose circle is near full scale at 0.4 seconds and has
        // shrunk to between 0.5 and 0.6 by 0.82 seconds.
        Do("touch 0 0", "wait 0.4");
        Temp pulse = Active<Temp>();
        Assert.InRange(pulse.circle.transform.localScale.x, 0.9f, 1.1f);
        Do("wait 0.42");
        Assert.InRange(pulse.circle.transform.localScale.x, 0.5f, 0.6f);

        // After the screen width changes to 1440, rerunning the resolution step sets the canvas to
        // match height.
        Screen.width = 1440;
        Do("UIResolution.Resolution");
        Assert.Equal(1, Active<UnityEngine.UI.CanvasScaler>().matchWidthOrHeight);
    }
}
