/*
 * Bridges the game to an Android Java plugin for login, payments, item exchange, ads, rating,
 * sharing and a time-limited trial, and keeps ad settings fetched from a config server. Awake
 * keeps one persistent instance, obtains the plugin object and hands it the callback object name,
 * then starts coroutines that load ad settings and a video switch. Outbound requests go through
 * `_plugin.Call`, and results come back through public or private methods that forward to the
 * `On...Callback` delegates. Ad settings live in the shared `ADSettings` node and are cached in
 * PlayerPrefs per app version.
 */
using UnityEngine;
using System.Collections;
using SimpleJSON;
using System.Collections.Generic;
using UnityEngine.UI;
using System;

public class InteractiveManager : MonoBehaviour
{
    /// <summary>
    /// Set by GetAndroidInstance. Every plugin call below dereferences it, so nothing may call the
    /// plugin before Awake has run.
    /// </summary>
    public static AndroidJavaObject _plugin;
    /// <summary>
    /// Holds the first instance to reach Awake; later copies destroy their own GameObject.
    /// </summary>
    public static InteractiveManager pInstance;

    public bool isTrialVersion = false;
    [HideInInspector]
    public bool isLogin = false;
    public bool isShowSplash = true;

    private bool isQQLogin;
    private bool isWeChatLogin;
    private bool isGuestLogin;

    private JSONNode ADSettings;

    public string appid = "UnityDemo";
    public string sku = "6801";
    public string trailStartTime = "2018-11-28 0:0:0";
    public int trailDays = 30;
    /// <summary>
    /// Slots 0 to 3 hold the show_insert, show_banner, show_push and show_video flags, in the order
    /// CheckAdStates writes them.
    /// </summary>
    public static bool[] isADs = { false, true, true, true };
    /// <summary>
    /// Sent to the plugin by InitCallBackObjectName.
    /// </summary>
    public string callBackObjectName = "DontDestroy_Miririo";
    public string exchangeScene = "DemoMenu";
    //外部传入
    public static string channelName = "defaultchannel";
    /// <summary>
    /// Holds an exchanged item id that ExchangeSuccess deferred while the SplashScreen scene was
    /// loaded; Update delivers it later.
    /// </summary>
    public static string exchangeKeyword = string.Empty;
    public string serverlocal = "http://203.0.113.15/configproject";
    // The config and time server that LoadTime and LoadADSettings ask.
    public string server = "http://203.0.113.15";
    public string gameName = "Fishybits2";
    public string platform = "Android";
    public bool isShowAd = true;
    //bilibili的开关存储名字：Androidbilibili

    #region 回调事件
    public System.Action<string> OnBuySuccessCallback;
    public System.Action<string> OnBuyFailCallback;
    public System.Action<string> OnExchangeSuccessCallback;
    public System.Action OnLoginSuccessCallback;
    public System.Action<string> OnRewardVideoRewardedCallback;
    public System.Action OnRewardVideoFailedCallback;
    #endregion

    #region 切换用户
    public void SwtichUser()
    {
        _plugin.Call("swtichuser");
    }
    #endregion

    #region 生命周期
    public static InteractiveManager Instance
    {
        get
        {
            return pInstance;
        }
    }

    void Awake()
    {
        //Check if there is already an instance  
        if (pInstance != null)
        {
            //Destroy this instance  
            Destroy(gameObject);
            return;
        }

        //Set dontDestroy  
        DontDestroyOnLoad(this.gameObject);
        StartCoroutine(LoadSDKSetting());

        //Set the instance  
        pInstance = this;

        StartCoroutine(LoadADSettings());

        // Must run before InitCallBackObjectName and GetSDKInfo, because both call `_plugin`.
        GetAndroidInstance();

        InitCallBackObjectName();

        GetSDKInfo();
        // The trial check runs only in trial builds; LoadTime may quit the app.
        if (isTrialVersion)
            StartCoroutine(LoadTime());
    }

    void Update()
    {
        // Delivers a deferred exchange once the exchange scene is active, then clears the keyword
        // so it fires only once.
        if (Application.loadedLevelName == exchangeScene && exchangeKeyword != string.Empty)
        {
            ExchangeSuccess(exchangeKeyword);
            exchangeKeyword = string.Empty;
        }
    }
    #endregion

    #region 粗始化
    public void GetAndroidInstance()
    {
        using (AndroidJavaClass Miririo = new AndroidJavaClass("com.dalbetra.unitygame.MainActivity"))
        {
            _plugin = Miririo.CallStatic<AndroidJavaObject>("getInstance");
        }
    }


    public void GetSDKInfo()
    {
        _plugin.Call("GetSDKInfo");
    }

    /// <summary>
    /// Expects "channel,sku", for example "abc,6802", which sets channelName to "abc" and sku to
    /// "6802" and reloads ad settings for that channel. Without a comma, `str[1]` throws before the
    /// channel changes.
    /// </summary>
    public void SetSDKInfo(string arg)
    {
        print(arg);
        string[] str = arg.Split(',');
        string channel = str[0];
        sku = str[1];
        SetChannelName(channel);
        StartCoroutine(LoadADSettings());
    }

    void SetChannelName(string name)
    {
        print("[UNITY_EDITOR]->SetChannelName=" + name);
        channelName = name;
    }

    public void Message(string unitynews)
    {
        print("Message->" + unitynews);
    }

    public void InitCallBackObjectName()
    {
        _plugin.Call("InitCallBackObjectName", callBackObjectName);
    }
    #endregion

    #region 根据需求定制--测试模式下需要的代码
    /// <summary>
    /// Trial check. Uses server time, or the local clock if the request fails, and expires the
    /// trial when the time is at least trailDays from trailStartTime or earlier than it. Expiry is
    /// remembered in PlayerPrefs, and Exit runs two seconds later through Invoke.
    /// </summary>
    IEnumerator LoadTime()
    {
        if (PlayerPrefs.GetInt("trailEndTime") == 1)
        {
            Message("此为评测包，已过试用期，无法使用");
            Invoke("Exit", 2f);
        }
        string s = server + "/datetime.php";
        DateTime dt = DateTime.Now;
        WWW w = new WWW(s);
        yield return w;

        if (w.isDone && w.error == null)
        {
            // Server text that cannot be parsed as a date throws here and ends the coroutine
            // before any expiry check.
            dt = Convert.ToDateTime(w.text);
        }
        TimeSpan ts1 = new TimeSpan(dt.Ticks);
        TimeSpan ts2 = new TimeSpan(Convert.ToDateTime(trailStartTime).Ticks);//Convert.ToDateTime(trailStartTime)是评测发包时间为开始时间
        // Duration makes the gap absolute, so a date before the start also yields a positive day
        // count, which is why the start date is checked separately below.
        TimeSpan ts = ts1.Subtract(ts2).Duration();

        // Example: a start of 2018-11-28 0:00, 30 trial days and a server time of 2018-12-28 0:00
        // give ts.Days = 30, so the trial has expired.
        if (ts.Days >= trailDays || dt.Ticks < Convert.ToDateTime(trailStartTime).Ticks)
        {
            PlayerPrefs.SetInt("trailEndTime", 1);
            Message("此为渠道评测包，已过试用期，无法使用");
            Invoke("Exit", 2f);
        }
        else
        {
            Message("此包仅供评测使用");
        }
    }

    public void Exit()
    {
        print("Exit!!游戏退出");
        _plugin.Call("ExitGame");
    }

    public void Cloud()
    {
        _plugin.Call("Cloud");
        // Requires a GameObject named "logtext" with a Text component in the current scene.
        GameObject.Find("logtext").GetComponent<Text>().text += "+Cloud\n";
    }

    public void Repay()
    {
        _plugin.Call("Repay");
        GameObject.Find("logtext").GetComponent<Text>().text += "+Repay\n";
    }
    #endregion

    #region 广告
    public static void InitAd(string platform)
    {
        _plugin.Call("InitAd", platform);
    }
    #endregion

    #region 支付
    public void Buy(string strProductId)
    {

        // When offline, the method returns before reaching the plugin, so neither BuySuccess nor
        // BuyFail follows.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            Message("请连接网络后重试！！");
            return;
        }
        print("[UNITY_ANDROID]->Buy()->SavePid=" + strProductId);
        _plugin.Call("purchaseProduct", strProductId);
    }

    void BuySuccess(string strProductId)
    {
        print("[PluginMiririo]->[BuySuccess]->strProductId=" + strProductId);
        OnBuySuccessCallback.Invoke(strProductId);
    }
    void BuyFail(string strProductId)
    {
        OnBuyFailCallback.Invoke(strProductId);
    }
    #endregion

    #region 道具 = 兑换
    public void Exchange()
    {
        _plugin.Call("Exchange");
    }

    public void ExchangeSuccess(string pid)
    {
        // Exchanges that arrive during SplashScreen are stored in exchangeKeyword instead of
        // firing the callback; Update replays them in the exchange scene.
        if (Application.loadedLevelName == "SplashScreen")
        {
            print("[Exchangeafailed]->" + pid);
            exchangeKeyword = pid;
            return;
        }
        Message("兑换成功");
        print("[ExchangeSuccess]->" + pid);
        OnExchangeSuccessCallback.Invoke(pid);
    }
    #endregion

    #region 播放视频or广告
    /// <summary>
    /// Each show_* method except show_out does nothing when isShowAd is false. show_insert ignores
    /// its adId argument.
    /// </summary>
    public void show_insert(string adId)
    {
        if (isShowAd == false)
        {
            return;
        }
        print("show_insert");
        _plugin.Call("ShowInsert");
    }

    public void show_banner(string adId)
    {
        if (isShowAd == false)
        {
            return;
        }
        _plugin.Call("show_banner", adId);
    }

    public void show_push(string adId)
    {
        if (isShowAd == false)
        {
            return;
        }
        _plugin.Call("show_push", adId);
    }

    public void show_out()
    {
        _plugin.Call("show_out");
    }

    public void show_video(string pid)
    {
        Debug.Log("isShowAd==" +isShowAd);
        if (isShowAd == false)
        {
            return;
        }
        Message("观看激励视频");
        _plugin.Call("ShowRewardVideo");
    }

    public void show_Interstitial(string adId)
    {
        if (isShowAd == false)
        {
            return;
        }
        Message("观看插屏视频");
        _plugin.Call("show_Interstitia");
    }

    public void ShowHintBar()
    {
        // Shows a localized popup through the game's popup queue instead of an ad.
        string s1 = LocManager.Instance.Get(LocManager.Categories.Menu, "广告暂未开放！");
        PopupMessageBase.PopupInfo popupInfo = new PopupMessageBase.PopupInfo(null, null, s1, string.Empty, PopupWindowContainer.PopupIDs.AdCrab, null, delegate
        {
            Debug.Log("AdCrabUsed set to false in CollectAdCrab");
        });
        PopupWindowUI.instance.PopupOrQueue(popupInfo);
    }

    public void ShowFailed()
    {
        OnRewardVideoFailedCallback.Invoke();
        print("ShowFailed->false");
    }

    public void showVideoCallBack(string pid)
    {
        OnRewardVideoRewardedCallback.Invoke(pid);
    }

    #endregion

    #region 登陆退出
    /// <summary>
    /// QQ, WX and GUEST are passed to the plugin as 0, 1 and 2.
    /// </summary>
    public void Login(LoginType type)
    {
        print("[UNITY_ANDROID]->LoginType=" + type.ToString());
        switch (type)
        {
            case LoginType.QQ:
                _plugin.Call("TencentLogin", 0);
                break;
            case LoginType.WX:
                _plugin.Call("TencentLogin", 1);
                break;
            case LoginType.GUEST:
                _plugin.Call("TencentLogin", 2);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Sets the flag that matches the provider string. Any other string sets no flag, but the
    /// success message and callback still run.
    /// </summary>
    public void LoginSuccess(string str)
    {
        print("[UNITY_EDITOR]->LoginSuccess str=" + str);
        switch (str)
        {
            case "QQ":
                isQQLogin = true;
                break;
            case "WX":
                isWeChatLogin = true;
                break;
            case "GUEST":
                isGuestLogin = true;
                print(isLogin);
                break;
            default:
                break;
        }
        Message("登陆成功");
        OnLoginSuccessCallback.Invoke();
    }

    public void LoginFailed(string str)
    {
        Logout();
    }

    public void LoginCancel(string str)
    {
        Logout();
    }

    /// <summary>
    /// LoginFailed and LoginCancel both route here. With no provider flag set, it only shows a
    /// message; otherwise it clears the flags and reloads SplashScreen with the splash turned off.
    /// </summary>
    public void Logout()
    {
        if (!isQQLogin && !isWeChatLogin && !isGuestLogin)
        {
            Message("没有登陆，无需退出");
            return;
        }
        isQQLogin = false;
        isWeChatLogin = false;
        isGuestLogin = false;
        isShowSplash = false;
        Application.LoadLevel("SplashScreen");
    }

    public void GetLoginPanel(string str)
    {
        print("GetLoginPanel");
        // isLogin is set only here; login success and logout do not change it.
        isLogin = true;
    }
    #endregion

    #region 评价
    public void ShowRatePanel()
    {
        // A missing "GameRated" key counts as 0, so the panel shows until something stores a
        // nonzero value.
        if (PlayerPrefs.GetInt("GameRated", 0) == 0)
        {
            RateGame.Instance.ShowRatePanel(sku, channelName);
        }
        else
        {
            print("[EDITOR]->You Have already Rated.");
        }
    }

    public void HideRatePanel()
    {
        RateGame.Instance.HideAllPanel();
    }

    public void RateToTalkingData(string ratedApp, string userMessage)
    {
        // Sends sku, channel, device id, the rated app, the user's message and the app version to
        // the plugin.
        _plugin.Call("RateToTalkingData", sku, channelName, SystemInfo.deviceUniqueIdentifier, ratedApp, userMessage, Application.version);
    }
    #endregion

    #region 截屏分享
    public void ShareToFriends(string path)
    {
        // Both share methods use the same plugin call; true targets friends and false targets
        // WeChat.
        _plugin.Call("SharePicture", path, true);
    }

    public void ShareToWechat(string path)
    {
        _plugin.Call("SharePicture", path, false);
    }
    #endregion

    /// <summary>
    /// Loads the cached or bundled config first, before the first yield, so ADSettings is set as
    /// soon as Awake starts this coroutine. It then asks the server for the channel's config and,
    /// when that succeeds with text, replaces and caches it. Example: version "1.2" and the default
    /// channel use the key "adconfig1.2" and the query
    /// "name=defaultchannelConfig&amp;appid=UnityDemo".
    /// </summary>
    private IEnumerator LoadADSettings()
    {

        //用APP版本号，保存保底本版的json文件，如果不小心删除了文件，则上传解析的方式尝试获取
        string adconfigStr = "adconfig" + Application.version;

        if (PlayerPrefs.GetString(adconfigStr, string.Empty) == string.Empty)
        {
            TextAsset ta = Resources.Load("Config") as TextAsset;
            string str = ta.text;
            PlayerPrefs.SetString(adconfigStr, str);
            ADSettings = JSON.Parse(str);
        }
        else
        {
            ADSettings = JSON.Parse(PlayerPrefs.GetString(adconfigStr, string.Empty));
        }

        string channel = channelName;
        string web = server + "/setting/jsonServerSetting.php?name=" + channel + "Config&appid=" + appid;

        WWW w = new WWW(web);
        yield return w;

        // A load for a channel that SetSDKInfo has since replaced leaves the settings to the newer
        // load.
        if (channel != channelName)
        {
            yield break;
        }

        if (w.isDone && w.error == null && !string.IsNullOrEmpty(w.text))
        {

            ADSettings = JSON.Parse(w.text);
            PlayerPrefs.SetString(adconfigStr, w.text);

        }

        // Runs whether or not the download succeeded, so isADs also reflects the cached or bundled
        // config.
        CheckAdStates();
    }

    private void CheckAdStates()
    {
        // isADs keeps its defaults when "configuration" has no entries. Values other than "true"
        // or "false" make Convert.ToBoolean throw.
        if (ADSettings["configuration"].Count != 0)
        {
            isADs[0] = Convert.ToBoolean(ADSettings["configuration"]["show_insert"].Value);
            isADs[1] = Convert.ToBoolean(ADSettings["configuration"]["show_banner"].Value);
            isADs[2] = Convert.ToBoolean(ADSettings["configuration"]["show_push"].Value);
            isADs[3] = Convert.ToBoolean(ADSettings["configuration"]["show_video"].Value);
        }
    }

    /// <summary>
    /// IsAdEnable, GetAdCD and GetAdProbability each read ADSettings["adid"][adName] and one field,
    /// and fall back to the caller's default when the value is empty. A non-numeric cd or
    /// probability throws in Convert.ToInt32.
    /// </summary>
    public bool IsAdEnable(string adName, bool defaultValue = true)
    {
        if (!string.IsNullOrEmpty(ADSettings["adid"][adName]["enable"].Value))
        {
            return Convert.ToBoolean(ADSettings["adid"][adName]["enable"].Value);
        }
        else
        {
            Debug.Log("没有此广告位ID，默认" + defaultValue + "，请检查配置文件");
            return defaultValue;
        }
    }

    public int GetAdCD(string adName, int defaultCD = 180)
    {
        if (!string.IsNullOrEmpty(ADSettings["adid"][adName]["cd"].Value))
        {
            return Convert.ToInt32(ADSettings["adid"][adName]["cd"].Value);
        }
        else
        {
            Debug.Log("没有此广告位ID，默认" + defaultCD + "，请检查配置文件");
            return defaultCD;
        }
    }

    public int GetAdProbability(string adName, int defaultAdProbability = 100)
    {
        if (!string.IsNullOrEmpty(ADSettings["adid"][adName]["probability"].Value))
        {
            return Convert.ToInt32(ADSettings["adid"][adName]["probability"].Value);
        }
        else
        {
            Debug.Log("没有此广告位ID，默认" + defaultAdProbability + "，请检查配置文件");
            return defaultAdProbability;
        }
    }

    //----------加载bilibili 开关----------
    private IEnumerator LoadSDKSetting()
    {
        // Uses a fixed path rather than gameName. Only the entry under the current platform is
        // read.
        string web = serverlocal + "/Fishybits2/Fishybits2.json";
        WWW w = new WWW(web);
        Debug.Log("WWW==="+web);

        yield return w;
        if (w.isDone && w.error == null)
        {
            JSONNode node = JSON.Parse(w.text);
           

            if (node[platform].Value != null)
            {
                string VideoLock = node[platform]["bilibili"]["VideoLock"].Value;
                Debug.Log("VideoLock===" + VideoLock);
                // Stores the value under platform plus a fixed suffix, then applies it through
                // videoSwitch.
                yield return StartCoroutine(SavePlayerPrefs(platform + "bilibili", VideoLock));
            }
        }
    }

    IEnumerator SavePlayerPrefs(string key, string value) {
        PlayerPrefs.SetString(key, value);
        videoSwitch();
        yield return null;
    }

    public void videoSwitch() {
        // Reads a fixed key, which matches what LoadSDKSetting writes only when platform is
        // "Android". "0" turns ads off, "1" turns them on, and any other value leaves isShowAd
        // unchanged.
        if (PlayerPrefs.GetString("Androidbilibili") == "0")
        {
            isShowAd = false;
        }
        else if (PlayerPrefs.GetString("Androidbilibili") == "1")
        {
            isShowAd = true;
        }
    }

}

/// <summary>
/// The declared order matches the integers Login sends: QQ 0, WX 1, GUEST 2.
/// </summary>
public enum LoginType
{
    QQ,
    WX,
    GUEST
}
