/*
 * Shows a rewarded video ad from a button and grants coins. PlayerPrefs keys shared by every
 * instance track views today, views since the last cooldown, the remaining cooldown seconds and
 * whether a cooldown is running. Awake seeds those keys once, Update resets the daily count when
 * the date string changes and counts the cooldown down each frame, and GiveAdCrabCoins raises both
 * view counts and calls AdCd, which starts a cooldown after five views. A separate counter on
 * AdManager.inst, capped at five, unlocks a chest button whose click pays a random sum and sets
 * that counter back to zero. The background image, disabled state and timer text for the cooldown
 * change only on the object named "Btn Achivements".
 */
using System;
using UnityEngine;
using UnityEngine.UI;
public class CoinRewardButton : MonoBehaviour
{
    //ID接入
    public string AD_ID;
    public Text textTitle;
    /// <summary>
    /// Stays 0 unless updateUI finds FishTank.instance, which sets it to 200; every coin-ad payout
    /// uses this value.
    /// </summary>
    private int rewardamount = 0;
    /// <summary>
    /// Marks a plain coin-ad button whose label shows the amount; when false, updateUI shows the
    /// chest progress instead.
    /// </summary>
    public bool isAdCoinsButtom = false;
    /// <summary>
    /// Remaining cooldown seconds, copied from and saved back to the "nowtime" key.
    /// </summary>
    private float nowtime;

    private int showadTimer;
    private int dailyCount;
    //AD CD背景图
    public GameObject imgBg;
    /// <summary>
    /// Writes defaults only for keys that are missing, so values saved in earlier sessions survive:
    /// a 300-second cooldown, no cooldown running (isAdCd 1), zero views today, and today's date as
    /// yyyyMMdd.
    /// </summary>
    private void Awake()
    {
        if (!PlayerPrefs.HasKey("nowtime"))
        {
            PlayerPrefs.SetFloat("nowtime", 300);
            Debug.Log("now-----");
        }
        if (!PlayerPrefs.HasKey("isAdCd"))
        {
            PlayerPrefs.SetInt("isAdCd", 1);
            Debug.Log("adcd-----");
        }
        if (!PlayerPrefs.HasKey("dailyShowAd"))
        {

            PlayerPrefs.SetInt("dailyShowAd", 0);
            Debug.Log("dailyShowAd-----");
        }
        if (!PlayerPrefs.HasKey("nowTime"))
        {

            string time = DateTime.Now.ToString("yyyyMMdd");
            PlayerPrefs.SetString("nowTime", time);
            Debug.Log("nowTime-----"+PlayerPrefs.GetString("nowTime"));
        }
        

    }
    // Start is called before the first frame update
    void Start()
    {
        
        // Loads the shared state after Awake, so on a first run the values seeded there are
        // already present.
        nowtime = PlayerPrefs.GetFloat("nowtime");
        dailyCount = PlayerPrefs.GetInt("dailyShowAd");
        
    }
    void OnEnable()
    {
        // Refreshes the label each time the button is shown again, not just at first load.
        updateUI();
    }
    /// <summary>
    /// Picks the label by role: a coin-ad button shows the amount plus the coin suffix, and any
    /// other button with a label shows the chest progress.
    /// </summary>
    private void updateUI()
    {
        if (FishTank.instance)
        {
            rewardamount = 200;
        }
        if (isAdCoinsButtom)
        {
            textTitle.text = rewardamount + "硬币";
        }
        else if (textTitle)
        {
            Debug.Log("RefreshMegaChestButton");
            RefreshMegaChestButton();
        }
    }
    private void Update()
    {
      
        // Compares today's date string to the stored one every frame; a mismatch means a new day
        // has begun.
        string time = DateTime.Now.ToString("yyyyMMdd");
        if (time.Equals(PlayerPrefs.GetString("nowTime")))
        {
            
            // At 20 views the daily limit is reached, and the limit image stays shown on the named
            // button until the date changes.
            if (PlayerPrefs.GetInt("dailyShowAd") >= 20)
            {
                Debug.Log("dailyShowAd>=20"+ PlayerPrefs.GetInt("dailyShowAd"));
                if (transform.name == "Btn Achivements")
                {
                    imgBg.SetActive(true);
                }
            }
        }
        else
        {
            Debug.Log("time change-------");
            if (transform.name == "Btn Achivements")
            {
                imgBg.SetActive(false);
            }
            // A new day clears the view count and stores the new date, so the next frame takes the
            // first branch.
            PlayerPrefs.SetInt("dailyShowAd", 0);
            PlayerPrefs.SetString("nowTime", time);
        }

        if (PlayerPrefs.GetInt("isAdCd") == 1)
        {
            // Takes up the saved seconds, which the button that ended the last cooldown reset.
            nowtime = PlayerPrefs.GetFloat("nowtime");
            return;
        }
        else if (PlayerPrefs.GetInt("isAdCd") == 0)
        {
            // A running cooldown (isAdCd 0) subtracts frame time; each instance lowers its own
            // copy, but only the named button saves it and displays it.
            if (nowtime > 0)
            {

                
                nowtime = nowtime - Time.deltaTime;
                if (transform.name == "Btn Achivements")
                {
                    transform.GetComponent<Button>().interactable = false;
                    imgBg.SetActive(true);
                    PlayerPrefs.SetFloat("nowtime", nowtime);
                    // Shows minutes:seconds without padding, e.g. 125.7 seconds left gives "2:5".
                    textTitle.text = string.Format("{0}:{1}", (int)(PlayerPrefs.GetFloat("nowtime") / 60), (int)(PlayerPrefs.GetFloat("nowtime") % 60));
                }
            }
            // When the time runs out, the first instance to get here restores 300 seconds and sets
            // isAdCd back to 1, which every button reads on its next frame.
            if (nowtime <= 0)
            {
                
                if (transform.name == "Btn Achivements")
                {
                    
                    imgBg.SetActive(false);
                }
                nowtime = 300;
                PlayerPrefs.SetFloat("nowtime", 300);
                PlayerPrefs.SetInt("isAdCd", 1);
                if (transform.name == "Btn Achivements")
                {
                    transform.GetComponent<Button>().interactable = true;
                }
                if (isAdCoinsButtom)
                {
                    textTitle.text = rewardamount + "硬币";
                }
            }
        }

    }
    public void ADButtoClick()
    {
        // On a completed video, pays the current rewardamount, advances the chest counter and
        // refreshes the chest button found at "AD_MegaChest/Btn Buy"; no failure or skip handlers
        // are passed.
        AdManager.ShowVideoAd(AD_ID, () =>
        {
            RewardCoins(rewardamount);
            AddWatchCount();
            GameObject.Find("AD_MegaChest").transform.Find("Btn Buy").GetComponent<CoinRewardButton>().RefreshMegaChestButton();

        }, null, null);
    }

    
    /// <summary>
    /// 奖励商店点击硬币按钮
    /// </summary>
   public void MegaChestButtonClick()
    {
        
        // The chest opens only when the counter is exactly 5; below that, the player is offered
        // another ad instead.
        if (AdManager.inst.watchRewardVideoCount == 5)
        {
            int _coins = 200;
            const int _per_low = 80, _per_middle = 15, _per_high = 5;
            // rate runs 0–99: below 80 (80%) gives 200–499, 80–94 (15%) gives 200 plus 500–699, so
            // 700–899, and 95–99 (5%) gives 700–999, since the upper bound of integer Random.Range
            // is excluded.
            int rate = UnityEngine.Random.Range(0, 100);
            if (rate < _per_low)
            {
                _coins = UnityEngine.Random.Range(200, 500);
            }
            else if (rate >= _per_low && rate < (_per_low + _per_middle))
            {
                _coins = _coins + UnityEngine.Random.Range(500, 700);
            }
            else
            {
                _coins = UnityEngine.Random.Range(700, 1000);
            }
            Debug.Log("RewardCoins=" + _coins);
            RewardCoins(_coins);
            // Resetting the counter to zero starts a new five-ad cycle, and the refresh disables
            // the button again.
            AdManager.inst.watchRewardVideoCount = 0;
            RefreshMegaChestButton();
        }
        else
        {

           

            string adMsg = LocManager.Instance.Get(LocManager.Categories.Menu, "每获得5次硬币奖励可额外得到宝箱一个(内含200-1000硬币)，是否观看？");
            // Confirming the popup plays the coin ad through ShowAdCrabAd; declining only logs.
            PopupMessageBase.PopupInfo popup = new PopupMessageBase.PopupInfo(null, null, adMsg, string.Empty, PopupWindowContainer.PopupIDs.AdCrab,
                () =>
                {
                    ShowAdCrabAd();
                },
                () =>
                {
                 
                    Debug.Log("AdCrabUsed set to false in CollectAdCrab");
                }
            );
            PopupWindowUI.instance.PopupOrQueue(popup);


            
        }
    }

    //奖励硬币
    private void RewardCoins(int rewardamount)
    {
        Inventory.Currencies.Add(Inventory.CurrencyTypes.Coins, rewardamount, true);
        CharacterSelect.instance.CheckForInsufficientFood();

        // The "#" in the localized text is replaced by the amount actually granted.
        string successMsg = LocManager.Instance.Get(LocManager.Categories.Menu, "成功获得#硬币奖励");
        successMsg = successMsg.Replace("#", rewardamount.ToString());
        PopupWindowUI.instance.PopupOrQueue(new PopupMessageBase.PopupInfo("Reward Coins Successful", null,
           successMsg, "Okay!", PopupWindowContainer.PopupIDs.SingleOption, null, null));
    }
    /// <summary>
    /// 添加广告计数
    /// </summary>
    private void AddWatchCount()
    {
        // Caps the counter at 5, so views past a full chest are not counted.
        if (AdManager.inst.watchRewardVideoCount < 5)
        {
            AdManager.inst.watchRewardVideoCount++;
        }
      
    }

    //金币广告咯
    /// <summary>
    /// 金币播放是否可以观看广告
    /// </summary>
    public void CollectAdCrab()
    {
        // Once 20 views are recorded today, a notice with no callbacks is shown instead of the ad.
        if (PlayerPrefs.GetInt("dailyShowAd") >= 20)
        {
            string overMsg = LocManager.Instance.Get(LocManager.Categories.Menu, "今日金币奖励已领取！");
            overMsg = overMsg.Replace("#", rewardamount.ToString());
            PopupMessageBase.PopupInfo popup1 = new PopupMessageBase.PopupInfo(null, null, overMsg, string.Empty, PopupWindowContainer.PopupIDs.AdCrab,
               null, null
            );
            PopupWindowUI.instance.PopupOrQueue(popup1);
        }
        else
        {
            ShowAdCrabAd();
        }
    }
    public void ShowAdCrabAd()
    {

        // Only the success callback grants coins; the other two callbacks just log.
        AdManager.ShowVideoAd(AD_ID, () =>
        {   
            GiveAdCrabCoins();
        }, () =>
        {

            Debug.Log("AdCrabUsed set to false in ShowAdCrabAd");
        }, () =>
        {

            Debug.Log("AdCrabUsed set to false in ShowAdCrabAd");
        });
    }
    public void GiveAdCrabCoins()
    {
        // Stores a timestamp five minutes past the validated real time, as text, under
        // "AdCrabTime".
        PlayerPrefs.SetString("AdCrabTime", TimeValidator.Instance.GetRealTime().AddMinutes(5).ToString());
        Inventory.Currencies.Add(Inventory.CurrencyTypes.Coins, rewardamount, true);

        string successMsg = LocManager.Instance.Get(LocManager.Categories.Menu, "您已获得#硬币");
        successMsg = successMsg.Replace("#", rewardamount.ToString());
        PopupWindowUI.instance.PopupOrQueue(new PopupMessageBase.PopupInfo("获得奖励！", null,
           successMsg, "Okay!", PopupWindowContainer.PopupIDs.SingleOption, null, null));
        // Same capped increment as AddWatchCount.
        if (AdManager.inst.watchRewardVideoCount < 5)
        {
            AdManager.inst.watchRewardVideoCount++;
        }

        // Updates the chest progress shown on the button found at "Leaderboard/Btn Leaderboard".
        GameObject.Find("Leaderboard").transform.Find("Btn Leaderboard").GetComponent<CoinRewardButton>().RefreshMegaChestButton();

        Debug.Log("AdCrabUsed set to false in ShowAdCrabAd");
        // showadTimer counts views toward the cooldown, and dailyCount counts views toward the
        // daily limit, each from the saved count that every button shares. Both are saved before
        // AdCd reads them.
        showadTimer = PlayerPrefs.GetInt("showadTimer") + 1;
        dailyCount = PlayerPrefs.GetInt("dailyShowAd") + 1;
        PlayerPrefs.SetInt("dailyShowAd", dailyCount);
        PlayerPrefs.SetInt("showadTimer", showadTimer);
        Debug.Log("Adtimer:"+showadTimer);
        Debug.Log("dailyCount:"+PlayerPrefs.GetInt("dailyShowAd"));
        // Runs after both counts are saved, because AdCd reads "showadTimer" back from
        // PlayerPrefs.
        AdCd();

    }
    public void AdCd()
    {
        // Triggers only on exactly 5, then resets the count to 0 so the next five views start a
        // new cycle; isAdCd 0 makes Update begin the 300-second countdown.
        if (PlayerPrefs.GetInt("showadTimer")==5)
        {
            if (transform.name == "Btn Achivements")
            {
                transform.GetComponent<Button>().interactable = false;
                imgBg.SetActive(true);
            }
            PlayerPrefs.SetInt("showadTimer", 0);
            showadTimer = 0;
            Debug.Log("Ad cooling...");
            PlayerPrefs.SetInt("isAdCd", 0);
            
        }

    }
    /// <summary>
    /// 刷新奖励按钮
    /// </summary>
    public void RefreshMegaChestButton()
    {
        // Shows progress such as 3 followed by "/5次", and keeps the button disabled until the
        // counter reaches 5.
        textTitle.text = AdManager.inst.watchRewardVideoCount + "/5次";
        gameObject.GetComponent<Button>().interactable = false;
        //幸运宝箱
        if (AdManager.inst.watchRewardVideoCount == 5)
        {
            gameObject.GetComponent<Button>().interactable = true;

        }
    }

}
