/*
 * Tests gameplay scripts through the built scene: the back key and tutorial, buff boosts and their
 * countdown, pooled spawners and entity resets, splashes, coin videos and the mega chest, egg
 * purchases, on-screen debug logging, the spinner and UI sounds. Time passes only through "wait"
 * lines, so each assertion sits at a known moment after Start. Several tests seed PlayerPrefs
 * before Start or Restart, because the scripts read their saved counters, dates and remaining
 * times when they start. Some private fields are set through reflection to force an outcome.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameplayTests : GameTest
{
    /// <summary>
    /// Sets the FTUE_HatchEgg_TapHatchButton flag before Start; each boost test calls it first.
    /// </summary>
    static void Tutorial() => PlayerPrefs.SetInt("FTUE_HatchEgg_TapHatchButton", 1);

    [Fact]
    public void BackKeyClicksBackAfterItsCooldownUnlessTheTutorialShows()
    {
        Start();
        Play("wait 0.1");
        PanelManager.Instance.SwitchToScreen(PanelID.Shop, PanelID.UnlockFish);
        // The first Escape right after the switch is ignored because the back button is still in
        // its cooldown.
        Play("key Escape", "wait 0.1");
        Assert.True(Find<Panel>("UnlockFish").IsVisible());
        FTUEManager.instance.ShowScreen("FTUE_Any");
        // By now the cooldown has passed, but an open tutorial screen still blocks the back key.
        Play("wait 0.2", "key Escape", "wait 0.1");
        Assert.True(Find<Panel>("UnlockFish").IsVisible());
        FTUEManager.instance.HideScreen();
        // Once the tutorial hides, Escape returns from UnlockFish to Shop.
        Play("key Escape", "wait 0.1");
        Assert.True(Find<Panel>("Shop").IsVisible());
        Assert.False(Find<Panel>("UnlockFish").IsVisible());
    }

    [Fact]
    public void BackKeyWorksDuringTheTutorialOnlyWhenSetToAndNeverWhenNotInteractable()
    {
        Start();
        Play("wait 0.1");
        // willWorkDuringFTUE lets the key pass the tutorial, but a button that is not interactable
        // still ignores it.
        Find<BackButton>("UnlockFish/Btn Back").willWorkDuringFTUE = true;
        Find<Button>("UnlockFish/Btn Back").interactable = false;
        PanelManager.Instance.SwitchToScreen(PanelID.Shop, PanelID.UnlockFish);
        FTUEManager.instance.ShowScreen("FTUE_Any");
        Play("wait 0.3", "key Escape", "wait 0.1");
        Assert.True(Find<Panel>("UnlockFish").IsVisible());
        Find<Button>("UnlockFish/Btn Back").interactable = true;
        Play("key Escape", "wait 0.1");
        Assert.False(Find<Panel>("UnlockFish").IsVisible());
    }

    [Fact]
    public void BackgroundRectIsCentredOnTheKitAndItsGizmoDrawsIt()
    {
        Start();
        var kit = Find<BackgroundKit>("Background");
        // The kit's rect here is 20 by 10 around (5, 5), so x runs from -5 to 15 and y from 0 to
        // 10. Points on the upper edges (x 15, y 10) count as outside.
        kit.transform.position = new Vector3(5, 5, 0);
        Assert.True(kit.CheckPointInRect(new Vector3(-4.9f, 0, 0)));
        Assert.True(kit.CheckPointInRect(new Vector3(14.9f, 9.9f, 0)));
        Assert.False(kit.CheckPointInRect(new Vector3(15, 5, 0)));
        Assert.False(kit.CheckPointInRect(new Vector3(5, 10, 0)));
        // The gizmo draws that same centre and size as a wire cube.
        Play("send Background OnDrawGizmosSelected");
        Assert.Contains("DrawWireCube centre (5.0, 5.0, 0.0) size (20.0, 10.0, 0.0) RGBA(0.722, 0.525, 0.043, 1.000)", Said());
    }

    [Fact]
    public void JuniorBoostSetsTheRatesAndTintsUntilItsCountdownEnds()
    {
        Tutorial();
        Start();
        // Clicks the junior boost, confirms the popup, then waits half a second.
        Play("wait 1", "click HUD/Btn Junior Buff", "click PopupWindow/Btn Ok", "wait 0.5");
        var player = Player.instance;
        // The junior boost sets decay 0.2 and exp 1.5, tints the health bar and the points popups,
        // and uses one of five daily boosts.
        Assert.Equal((true, 0.2f, 1.5f), (player.isBuffMode, player.decayRates, player.expRates));
        Assert.Equal(new Color(0.35f, 1, 1), Find<Image>("HUD/HealthBar").color);
        Assert.Equal(new Color(90 / 255f, 1, 1), PointsPopupPool.instance.textColor);
        Assert.Equal(4, PlayerPrefs.GetInt("dailyBuffNum"));
        Assert.False(At("HUD/Btn Junior Buff").activeSelf);
        // Half a second in, the count shows 59; after 60 s more, rates, tint and buttons are back.
        Assert.Equal("Boost: 59 s", Find<Text>("HUD/CountDown").text);
        Play("wait 60");
        Assert.Equal((false, 0f, 1f), (player.isBuffMode, player.decayRates, player.expRates));
        Assert.Equal(Color.white, Find<Image>("HUD/HealthBar").color);
        Assert.True(At("HUD/Btn Junior Buff").activeSelf);
        Assert.False(At("HUD/CountDown").activeSelf);
    }

    [Fact]
    public void SeniorBoostRunsAfterItsVideoForTheServersTimeAndResumesAtTheNextStart()
    {
        Tutorial();
        Start();
        Play("wait 1", "click HUD/Btn Senior Buff");
        // The confirm popup names the 120 s duration that the server config gives.
        Assert.Contains("(120秒)", PopupMessage);
        Play("click PopupWindow/Btn Ok", "wait 1.5");
        Assert.Equal((0.4f, 2f), (Player.instance.decayRates, Player.instance.expRates));
        Assert.Equal(new Color(0.27f, 1, 0.27f), Find<Image>("HUD/HealthBar").color);
        // The remaining seconds are saved under buffTime as the boost runs: 118 to 119 after 1.5
        // s.
        Assert.InRange(PlayerPrefs.GetInt("buffTime"), 118, 119);
        // A restart reads buffTime and resumes the boost with its rates, counting on to 116 to
        // 118.
        Restart();
        Play("wait 1.5");
        Assert.Equal((true, 0.4f), (Player.instance.isBuffMode, Player.instance.decayRates));
        Assert.InRange(PlayerPrefs.GetInt("buffTime"), 116, 118);
    }

    [Fact]
    public void JuniorBoostsStopAtNoneLeftComeBackNextDayAndOnlyATimeWithinTheBoostResumes()
    {
        Tutorial();
        // Today's boosts are used up, and a saved buffTime of 181 is not resumed, so no boost runs
        // and only the senior button shows.
        PlayerPrefs.SetInt("dailyBuffNum", 0);
        PlayerPrefs.SetString("dailyBuffTimes", DateTime.Now.ToString("yyyy-MM-dd"));
        PlayerPrefs.SetInt("buffTime", 181);
        Start();
        Play("wait 1");
        Assert.False(Player.instance.isBuffMode);
        Assert.False(At("HUD/Btn Junior Buff").activeSelf);
        Assert.True(At("HUD/Btn Senior Buff").activeSelf);
        // A date from yesterday resets the daily count to 5 and brings the junior button back.
        PlayerPrefs.SetString("dailyBuffTimes", DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd"));
        PlayerPrefs.SetInt("buffTime", 0);
        Restart();
        Play("wait 1");
        Assert.False(Player.instance.isBuffMode);
        Assert.Equal(5, PlayerPrefs.GetInt("dailyBuffNum"));
        Assert.True(At("HUD/Btn Junior Buff").activeSelf);
    }

    [Fact]
    public void CountdownTicksSavesTheSecondsLeftCallsBackAtZeroAndCanBeExtended()
    {
        Start();
        Play("wait 0.1");
        var countDown = HUD.instance.countDownScript;
        countDown.gameObject.SetActive(true);
        int ended = 0;
        // A 3 s countdown shows 2 and saves 2 under "cd" after half a second.
        countDown.StartCountDown("cd", 3, () => ended++);
        Play("wait 0.5");
        Assert.Equal(("Boost: 2 s", 2), (Find<Text>("HUD/CountDown").text, PlayerPrefs.GetInt("cd")));
        // Adding 2 s keeps it running past 3.5 s in total; it ends by 4.6 s, calling back once and
        // saving 0.
        countDown.addSeconds(2);
        Play("wait 3");
        Assert.Equal(0, ended);
        Play("wait 1.1");
        Assert.Equal((1, 0), (ended, PlayerPrefs.GetInt("cd")));
        // Starting at 0 calls back at once, before any wait.
        countDown.StartCountDown("cd", 0, () => ended++);
        Assert.Equal(2, ended);
    }

    [Fact]
    public void ChanceSpawnerSpawnsAPooledObjectWithItsChanceAndRecyclesItWhenDisabled()
    {
        Start();
        Play("wait 0.1");
        var spawner = At("Spawner");
        // The spawner has already activated its pooled Pickup clone.
        var spawned = spawner.transform.Find("Pickup(Clone)").gameObject;
        Assert.True(spawned.activeSelf);
        spawner.SetActive(false);
        Assert.False(spawned.activeSelf);
        // spawnChance is private and is forced through reflection: at 0 the reset spawns nothing,
        // at 100 the same pooled object is active again.
        var chance = typeof(ChancePooledObjectSpawner).GetField("spawnChance", BindingFlags.Instance | BindingFlags.NonPublic);
        chance.SetValue(spawner.GetComponent<ChancePooledObjectSpawner>(), 0f);
        spawner.SetActive(true);
        EntityManager.ResetAllEntities();
        Play("wait 0.1");
        Assert.False(spawned.activeSelf);
        chance.SetValue(spawner.GetComponent<ChancePooledObjectSpawner>(), 100f);
        EntityManager.ResetAllEntities();
        Play("wait 0.1");
        Assert.True(spawned.activeSelf);
        Assert.Equal(2, spawner.transform.childCount);
    }

    [Fact]
    public void EntitiesStepOnlyInTheGameStateAndResetToTheirStart()
    {
        Start();
        Play("wait 0.1");
        var spawner = At("Spawner");
        spawner.SetActive(false);
        spawner.SetActive(true);
        spawner.transform.position = new Vector3(3, 4, 0);
        // In the Menu state, a reset still moves the entity back to its start position, but
        // nothing spawns until the state is Game.
        GameController.currentState = GameStates.Menu;
        EntityManager.ResetAllEntities();
        Assert.Equal("(0.0, 0.0, 0.0)", spawner.transform.position.ToString());
        Play("wait 0.1");
        Assert.False(spawner.transform.Find("Pickup(Clone)").gameObject.activeSelf);
        GameController.currentState = GameStates.Game;
        Play("wait 0.1");
        Assert.True(spawner.transform.Find("Pickup(Clone)").gameObject.activeSelf);
    }

    [Fact]
    public void ChannelSplashesGoBeforeTheStandardOnes()
    {
        Start();
        Play("wait 0.1");
        // The default channel shows its own splash, then "splash 1" after 2 s, and it reaches
        // DemoMenu within 6 s.
        Assert.Equal("default channel splash", Find<RawImage>("Splash").texture.name);
        Play("wait 2");
        Assert.Equal("splash 1", Find<RawImage>("Splash").texture.name);
        Play("wait 4");
        Assert.Contains("LoadLevel DemoMenu", Said());
    }

    [Fact]
    public void OtherChannelsKeepTheStandardSplashesWhichALogoutSkips()
    {
        InteractiveManager.channelName = "abc";
        Start();
        // Channel "abc" keeps just the two standard splashes.
        Assert.Equal(2, Find<SplashScreenManager>("Splash").splashes.Length);
        // With isShowSplash cleared, no splash texture is shown and DemoMenu loads.
        Manager.isShowSplash = false;
        Play("wait 0.1");
        Assert.Null(Find<RawImage>("Splash").texture);
        Assert.Contains("LoadLevel DemoMenu", Said());
    }

    [Fact]
    public void VideoCoinsCoolDownAfterFiveViewsAndTheMegaChestPaysThen()
    {
        Start();
        Play("wait 0.1");
        // Five views at 200 coins each give 1000.
        for (int i = 0; i < 5; i++) Play("click Btn Achivements", "click PopupWindow/Btn Ok");
        Assert.Equal(1000, Coins);
        Play("wait 0.1", "click Btn Achivements");
        // The next click finds the button cooling down from 5:00, and the chest counter full at
        // 5/5.
        Assert.Equal("4:59", Find<Text>("Btn Achivements").text);
        Assert.True(At("Btn Achivements/Cooldown").activeSelf);
        Assert.Equal("5/5次", Find<Text>("Leaderboard/Btn Leaderboard").text);
        Play("click Leaderboard/Btn Leaderboard");
        // The chest adds between 200 and 999 coins and resets the view count.
        Assert.InRange(Coins, 1200, 1999);
        Assert.Equal(0, AdManager.inst.watchRewardVideoCount);
        Assert.Equal("0/5次", Find<Text>("Leaderboard/Btn Leaderboard").text);
        // After the 300 s cooldown, five more views fill the counter again and restart the
        // cooldown.
        Play("wait 300");
        for (int i = 0; i < 5; i++) Play("click Btn Achivements", "click PopupWindow/Btn Ok");
        Play("wait 1.5");
        Assert.Equal(("4:58", "5/5次"), (Find<Text>("Btn Achivements").text, Find<Text>("Leaderboard/Btn Leaderboard").text));
        Play("wait 300");
        Assert.True(Find<Button>("Btn Achivements").interactable);
    }

    [Fact]
    public void CoinVideosStopAtTwentyADayTheCooldownEndsAndTheChestPaysOnlyAtFiveViews()
    {
        // Seeds 20 views today, which is the daily cap, with no cooldown running.
        PlayerPrefs.SetInt("dailyShowAd", 20);
        PlayerPrefs.SetInt("isAdCd", 0);
        PlayerPrefs.SetFloat("nowtime", 1);
        Start();
        Play("wait 0.1");
        Find<CoinRewardButton>("Btn Achivements").CollectAdCrab();
        // At the cap, a click shows the popup and pays nothing, and the button stays clickable,
        // showing its 200-coin reward.
        Assert.Equal(("今日金币奖励已领取！", 0), (PopupMessage, Coins));
        Play("click PopupWindow/Btn Ok", "wait 1");
        Assert.Equal("200硬币", Find<Text>("Btn Achivements").text);
        Assert.True(Find<Button>("Btn Achivements").interactable);
        // An old saved day resets the daily count, so one view pays 200 again.
        PlayerPrefs.SetString("nowTime", "20000101");
        Play("wait 0.1", "click Btn Achivements", "click PopupWindow/Btn Ok");
        Assert.Equal(200, Coins);
        // With 4 views, the chest refuses with a popup and pays nothing.
        AdManager.inst.watchRewardVideoCount = 4;
        Find<CoinRewardButton>("Leaderboard/Btn Leaderboard").MegaChestButtonClick();
        Assert.Equal(200, Coins);
        Assert.StartsWith("每获得5次硬币奖励", PopupMessage);
    }

    [Fact]
    public void EggForCoinsHatchesARandomFishOrPlaysTheFailSound()
    {
        // The coin egg costs 100, so 150 leaves 50, and it hatches c1 or c2 with only UnlockFish
        // shown.
        PlayerPrefs.SetInt("Coins", 150);
        Start();
        Play("wait 0.1", "click Shop/Egg Coin Purchase");
        Assert.Equal(50, Coins);
        Assert.Matches("^Common fish c[12]$", Find<Text>("UnlockFish/Character Name").text);
        Assert.Equal((false, false, true), (At("MainNav").activeSelf, At("Shop").activeSelf, At("UnlockFish").activeSelf));
        Assert.Contains("[Audio] UI_EggHatch", Said());
        // At 50 coins, the second egg fails with the fail sound and costs nothing.
        Play("click UnlockFish/Btn Back", "click Shop/Egg Coin Purchase");
        Assert.Equal(50, Coins);
        Assert.Contains("[Audio] UI_Fail", Said());
    }

    [Fact]
    public void EggPurchaseHatchesAFishOfItsRarityOrSaysAllAreOwned()
    {
        PlayerPrefs.SetInt("Coins", 900);
        Start();
        // Two purchases hatch r1 and r2, and the third reports that every fish of this rarity is
        // owned.
        Play("wait 0.1", "click Shop/Egg Purchase");
        Assert.Matches("^Rare fish r[12]$", Find<Text>("UnlockFish/Character Name").text);
        Play("click UnlockFish/Btn Back", "click Shop/Egg Purchase", "click UnlockFish/Btn Back", "click Shop/Egg Purchase");
        Assert.True(CharacterSelect.IsUnlocked("r1") && CharacterSelect.IsUnlocked("r2"));
        Assert.Equal("You already own all of the characters of this rarity", PopupMessage);
    }

    [Fact]
    public void CharacterToUnlockComesFromTheNextRarityWithOneLeftOrIsEmpty()
    {
        Start();
        Play("wait 0.1");
        // Epic has no fish left to unlock here, so the choice falls to a common fish and reports
        // Common as its rarity.
        CharacterSelect.AddUnlockedCharacter("e1", Egg.Rarity.Epic);
        Assert.StartsWith("c", CharacterArtLoader.GetRandomCharacterToUnlock(Egg.Rarity.Epic, out var rarity));
        Assert.Equal(Egg.Rarity.Common, rarity);
        foreach (var id in new[] { "c1", "c2", "r1", "r2" }) CharacterSelect.AddUnlockedCharacter(id, Egg.Rarity.Common);
        // Once c1, c2, r1 and r2 are unlocked, the Rare choice is empty, and a purchase then shows
        // the unknown error.
        Assert.Equal("", CharacterArtLoader.GetRandomCharacterToUnlock(Egg.Rarity.Rare, out rarity));
        EggCoinPurchaseButton.PurchaseEgg(Egg.Rarity.Common);
        Assert.Equal("An unknown error occured", PopupMessage);
    }

    [Fact]
    public void DebugLoggingGoesNowhereToTheConsoleOrOnScreenPrunedToFit()
    {
        // At a screen height of 80 only three lines fit, so the oldest line, "one", is pruned.
        Screen.height = 80;
        new DebugLogging(DebugLogging.DebugTypes.None).Log("silent");
        new DebugLogging(DebugLogging.DebugTypes.Console).LogError("to console");
        var onScreen = new DebugLogging(DebugLogging.DebugTypes.OnScreen);
        onScreen.Log("one\ntwo");
        onScreen.LogWarning("three");
        onScreen.LogError("four");
        Play("wait 0.02");
        Screen.height = 1920;
        // Lines split at newlines, are coloured by level, and sit 20 pixels apart from y 10. None
        // prints nothing, and Console prefixes "Error: ".
        Assert.Equal(new[] { "two", "three", "four" }, EngineLoop.labels.Select(l => l.text));
        Assert.Equal(new[] { Color.white, Color.yellow, Color.red }, EngineLoop.labels.Select(l => l.color));
        Assert.Equal(new[] { 10f, 30f, 50f }, EngineLoop.labels.Select(l => l.rect.y));
        Assert.Equal("Error: to console\n", Said());
    }

    [Fact]
    public void LoadingSpinnerTurnsAStepEachDelay()
    {
        Start();
        Play("wait 0.5");
        // Half a second in, the spinner's z angle is 300.
        Assert.Equal(300, At("HUD/Loading").transform.eulerAngles.z, 3);
    }

    [Fact]
    public void UiSoundsPlayOnEnableAndFromAnEvent()
    {
        Start();
        Play("wait 0.1");
        Said();
        // The click event plays UI_Select, and enabling UnlockFish plays Spooky_Tank.
        Play("click Shop/Btn Sound");
        PanelManager.Instance.SwitchToScreen(PanelID.Shop, PanelID.UnlockFish);
        Assert.Equal("[Audio] UI_Select\n[Audio] Spooky_Tank\n", Said());
    }
}
