/*
 * Tests InteractiveManager as the bridge between the game and the Android side. Each test builds
 * the scene through GameTest and drives it with Play script lines: waits, messages sent to
 * DontDestroy_Miririo, clicks and level loads. It then checks printed output, InteractiveManager
 * statics and PlayerPrefs. Said clears the captured output on every call, so each Contains sees
 * only what was printed since the previous call. Start(false) points at a closed port, which is
 * how the offline fallbacks are reached.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BridgeTests : GameTest
{
    [Fact]
    public void BridgeStartsOnceRegistersItsCallbackObjectAndTakesTheSdkInfo()
    {
        Start();
        Assert.Contains("[Android] InitCallBackObjectName(DontDestroy_Miririo)\n[Android] GetSDKInfo()\n", Said());
        var second = new GameObject("Second");
        second.AddComponent<InteractiveManager>();
        // The second InteractiveManager destroys its own GameObject, and a destroyed Unity object
        // converts to false.
        Assert.False(second);
        // The comma-separated payload gives the channel name and the sku in its first two fields;
        // the third field is not checked.
        Play("send DontDestroy_Miririo SetSDKInfo abc,6802,extra");
        Assert.Equal(("abc", "6802"), (InteractiveManager.channelName, Manager.sku));
        // The channel name picks the server config file, so channel "abc" asks for abcConfig.
        Assert.Contains("jsonServerSetting.php?name=abcConfig", Said());
    }

    [Fact]
    public void AdSettingsComeFromTheServerAreCachedPerVersionAndFallBackToTheBundledConfig()
    {
        // The first start is offline and uses the bundled config: a SeniorBuff cooldown of 180
        // with ad slot 1 on.
        Start(false);
        Play("wait 0.1");
        Assert.Equal((180, true), (Manager.GetAdCD("SeniorBuff"), InteractiveManager.isADs[1]));
        Restart();
        Play("wait 0.1");
        // With the server reachable, its settings win (120, slot 1 off) and are cached under
        // "adconfig" plus the bundle version.
        Assert.Equal((120, false), (Manager.GetAdCD("SeniorBuff"), InteractiveManager.isADs[1]));
        Assert.Contains("\"cd\": \"120\"", PlayerPrefs.GetString("adconfig" + CurrentBundleVersion.Version));
        // Offline again, the cached server values (120) come back instead of the bundled 180.
        Restart(false);
        Play("wait 0.1");
        Assert.Equal((120, 100, true), (Manager.GetAdCD("SeniorBuff"), Manager.GetAdProbability("CoinVideo"), Manager.IsAdEnable("CoinVideo")));
    }

    [Fact]
    public void MissingAdEntriesGiveTheDefaults()
    {
        Start(false);
        // Each getter returns its passed default for a missing entry; SeniorBuff2 gives the
        // default 7 for its probability.
        Assert.Equal((42, false, 7), (Manager.GetAdCD("Nope", 42), Manager.IsAdEnable("Nope", false), Manager.GetAdProbability("SeniorBuff2", 7)));
    }

    [Fact]
    public void ServersVideoLockIsSavedAndSwitchesVideosOnOrOff()
    {
        Start();
        // isShowAd is cleared first so the test proves that the server's video lock sets it again
        // and saves "1".
        Manager.isShowAd = false;
        Play("wait 0.1");
        Assert.True(Manager.isShowAd);
        Assert.Equal("1", PlayerPrefs.GetString("Androidbilibili"));
        PlayerPrefs.SetString("Androidbilibili", "0");
        Manager.videoSwitch();
        Assert.False(Manager.isShowAd);
        // Any saved value other than "1" keeps videos off, as "0" did.
        PlayerPrefs.SetString("Androidbilibili", "other");
        Manager.videoSwitch();
        Assert.False(Manager.isShowAd);
    }

    [Fact]
    public void TrialBuildPastItsDaysSaysSoAndExits()
    {
        // The bridge is built inactive so that isTrialVersion and both server URLs are set before
        // its components wake.
        var bridge = new GameObject("DontDestroy_Miririo");
        bridge.SetActive(false);
        var manager = bridge.AddComponent<InteractiveManager>();
        manager.isTrialVersion = true;
        manager.server = Server(true);
        manager.serverlocal = Server(true) + "/configproject";
        bridge.SetActive(true);
        // The expired trial quits between 1.9 s and 2.1 s after start, after showing its message,
        // and saves trailEndTime as 1.
        Play("wait 1.9");
        Assert.False(EngineLoop.quitting);
        Play("wait 0.2");
        Assert.True(EngineLoop.quitting);
        Assert.Contains("Message->此为渠道评测包，已过试用期，无法使用", Said());
        Assert.Equal(1, PlayerPrefs.GetInt("trailEndTime"));
    }

    [Fact]
    public void BuyGoesToTheStoreWhenOnlineAndReportsItsResult()
    {
        Start();
        string result = null;
        Manager.OnBuyFailCallback = pid => result = "failed " + pid;
        Manager.OnBuySuccessCallback = pid => result = "paid " + pid;
        // Without a network, Buy only shows a popup, and neither callback runs.
        Application.internetReachability = NetworkReachability.NotReachable;
        Manager.Buy("p1");
        Assert.Null(result);
        Assert.Contains("请连接网络后重试！！", Said());
        Application.internetReachability = NetworkReachability.ReachableViaCarrierDataNetwork;
        // Online here, Buy reports failure at once with the product id; a later BuySuccess message
        // carries its own id to the success callback.
        Manager.Buy("p1");
        Assert.Equal("failed p1", result);
        Play("send DontDestroy_Miririo BuySuccess p2");
        Assert.Equal("paid p2", result);
    }

    [Fact]
    public void ExchangeOnTheSplashScreenIsHeldUntilTheExchangeSceneLoads()
    {
        Start();
        var delivered = new List<string>();
        Manager.OnExchangeSuccessCallback = delivered.Add;
        Manager.Exchange();
        // While still on the splash screen, the exchange result is kept and reaches the callback
        // only once DemoMenu has loaded.
        Play("send DontDestroy_Miririo ExchangeSuccess gift", "wait 0.1");
        Assert.Empty(delivered);
        Play("load DemoMenu", "wait 0.1");
        Assert.Equal(new[] { "gift" }, delivered);
        Assert.Contains("[Android] Exchange()", Said());
    }

    [Fact]
    public void AdCallsWaitForIsShowAdAndVideoResultsReachTheirCallbacks()
    {
        Start();
        // Discards the output printed during startup.
        Said();
        // The second round runs with isShowAd false, and only show_out prints again, so show_out
        // is the one call that ignores the flag.
        for (int shown = 0; shown < 2; shown++)
        {
            Manager.show_insert("i");
            Manager.show_banner("b");
            Manager.show_push("p");
            Manager.show_Interstitial("s");
            Manager.show_out();
            Manager.isShowAd = false;
        }
        Assert.Equal("show_insert\n[Android] ShowInsert()\n[Android] show_banner(b)\n[Android] show_push(p)\nMessage->观看插屏视频\n"
            + "[Android] show_Interstitia()\n[Android] show_out()\n[Android] show_out()\n", Said());
        Manager.isShowAd = true;
        string result = null;
        // Here the video reports success at once; a later ShowFailed message then reaches the
        // failure callback of the same request.
        AdManager.ShowVideoAd("CoinVideo", () => result = "watched", () => result = "failed", null);
        Assert.Equal("watched", result);
        Play("send DontDestroy_Miririo ShowFailed");
        Assert.Equal("failed", result);
        // Turning off ad slot 3 makes the video fail at once with a popup.
        InteractiveManager.isADs[3] = false;
        result = null;
        AdManager.ShowVideoAd("CoinVideo", () => result = "watched", () => result = "failed", null);
        Assert.Equal(("failed", "广告暂未开放！"), (result, PopupMessage));
    }

    [Fact]
    public void LoginSetsItsFlagAndAFailedLoginLogsOutToTheSplashScreen()
    {
        Start();
        // GUEST is passed to TencentLogin as 2.
        Manager.Login(LoginType.GUEST);
        Assert.Contains("[Android] TencentLogin(2)\n[UNITY_EDITOR]->LoginSuccess str=GUEST", Said());
        Application.loadedLevelName = "DemoMenu";
        // A failed login loads SplashScreen and clears isShowSplash, so the splashes are skipped
        // there.
        Play("send DontDestroy_Miririo LoginFailed x");
        Assert.Equal(("SplashScreen", false), (Application.loadedLevelName, Manager.isShowSplash));
        Play("send DontDestroy_Miririo LoginSuccess other", "send DontDestroy_Miririo LoginCancel x");
        // After the logout, a cancel reports that no one is logged in.
        Assert.Contains("没有登陆，无需退出", Said());
        Manager.SwtichUser();
        Assert.Contains("[Android] swtichuser()", Said());
    }

    [Fact]
    public void RatePanelShowsUntilTheGameIsRated()
    {
        Start();
        Manager.ShowRatePanel();
        Assert.True(At("RatePanel").activeSelf);
        Play("click RatePanel/Btn Rate");
        // Rating sends the channel, the device id and the "Nice fish!" text; after that, the panel
        // no longer opens.
        Assert.Contains("[Android] RateToTalkingData(6801, defaultchannel, " + SystemInfo.deviceUniqueIdentifier + ", 1, Nice fish!, 1.0)", Said());
        Manager.ShowRatePanel();
        Assert.False(At("RatePanel").activeSelf);
    }

    [Fact]
    public void ShareCloudAndRepayCallTheActivity()
    {
        Start();
        Manager.ShareToFriends("a.png");
        Manager.ShareToWechat("b.png");
        Manager.Cloud();
        Manager.Repay();
        Assert.Contains("[Android] SharePicture(a.png, True)\n[Android] SharePicture(b.png, False)\n[Android] Cloud()\n[Android] Repay()", Said());
        // Cloud and Repay also append to the on-screen log text, and the shares do not.
        Assert.Equal("+Cloud\n+Repay\n", Find<Text>("logtext").text);
    }
}
