/*
 * Runs a timed player buff and keeps it across restarts through PlayerPrefs. Start resumes a saved
 * buff if its stored remaining time is in range; otherwise it schedules EndBuff. StartBuff sets
 * the player's rates and colours, hides both buff buttons, and gives the countdown to the HUD,
 * which calls EndBuff when time runs out. EndBuff restores the neutral values and shows the
 * buttons again. The junior buff is limited by a daily counter that a coroutine reloads, or resets
 * to 5, at start.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;

public class BuffScript : MonoBehaviour
{
    Player player;

    [HideInInspector]
    public BuffMode buffMode;

    public HealthBar[] healthBar;
    public string buffTimeString = "buffTime";
    public string buffModeString = "buffMode";
    public string dailyBuffTimesString = "dailyBuffTimes";
    public string dailyBuffNumString = "dailyBuffNum";
    private int dailyBuffNum;

    public int buffTime = 180;

    void Start()
    {
        player = Player.instance;

        Debug.Log("BuffScript->OnEnable");
        int newTime = PlayerPrefs.GetInt(buffTimeString, 0);

        // A missing key reads as 0, and a value above buffTime (such as 200 against 180) is
        // rejected, so both cases end the buff instead of resuming it.
        if(newTime <= buffTime && newTime > 0)
        {
            StartBuff((BuffMode)PlayerPrefs.GetInt(buffModeString, 0), newTime);
        }
        else
        {
            Invoke("EndBuff", 0.6f);
        }
        // The coroutine's 0.3 s wait ends before the 0.6 s EndBuff invoke, so the junior button
        // check usually sees the loaded daily count rather than the field's default of 0.
        StartCoroutine(WhetherToResetJuniorBuffNum());
    }

    void Update()
    {
        
    }

    public void ShowSeniorBuffPopups()
    {
        string popupContent = LocManager.Instance.Get(LocManager.Categories.Menu, "生命衰减率降低40%\n吃鱼收入增加150%\n(" + InteractiveManager.Instance.GetAdCD("SeniorBuff", 180) + "秒)");

        var aInfo = new PopupMessageBase.PopupInfo("观看视频获得高级Buff?", null, popupContent, "观看", PopupWindowContainer.PopupIDs.Buff,
            () => AdManager.ShowVideoAd("SeniorBuff", () => StartBuff(BuffMode.SeniorBuff, InteractiveManager.Instance.GetAdCD("SeniorBuff", 180)), () => Debug.Log("StartBuffFail"), () => Debug.Log("StartBuffCancel")),
            () => { Debug.Log("Buff set to false"); });
        PopupWindowUI.instance.PopupOrQueue(aInfo);
    }

    public void ShowJuniorBuffPopups()
    {
        string popupContent = LocManager.Instance.Get(LocManager.Categories.Menu, "生命衰减率降低20%\n吃鱼收入增加150%\n(60秒,每日刷新5次)");
        string buttonText = "剩余#次";
        buttonText = buttonText.Replace("#", dailyBuffNum.ToString());

        var aInfo = new PopupMessageBase.PopupInfo("使用初级Buff?", null, popupContent, buttonText, PopupWindowContainer.PopupIDs.Buff,
            () => { 
                    StartBuff(BuffMode.JuniorBuff, 60); 
                    // Only a junior use records today's date, which the daily reset check compares
                    // against; a boost resumed at the next start leaves it.
                    PlayerPrefs.SetString(dailyBuffTimesString, System.DateTime.Now.ToString("yyyy-MM-dd"));
                    // The compound assignment also lowers the field, so 5 becomes 4 in both
                    // places. At 0 the stored value stays 0 and the field is left alone.
                    PlayerPrefs.SetInt(dailyBuffNumString, dailyBuffNum >= 1 ? dailyBuffNum -= 1 : 0);
            },
            () => { Debug.Log("AdCrabUsed set to false in CollectAdCrab"); });
        PopupWindowUI.instance.PopupOrQueue(aInfo);
    }

    void StartBuff(BuffMode mode, int time)
    {
        player.isBuffMode = true;
        buffMode = mode;
        // Only the mode is saved here. The remaining time is kept under buffTimeString, the key
        // passed to the countdown below.
        PlayerPrefs.SetInt(buffModeString, (int)buffMode);
        setBgBarColor(mode);
        switch (mode)
        {
            case BuffMode.JuniorBuff:
                player.decayRates = 0.2f;
                player.expRates = 1.5f;
                PointsPopupPool.instance.SetTextColor("5AFFFFFF");//5A FF FF FF
                break;
            case BuffMode.SeniorBuff:
                player.decayRates = 0.4f;
                player.expRates = 2f;
                PointsPopupPool.instance.SetTextColor("46FF46FF");//46 FF 46 FF
                break;
        }

        HUD.instance.juniorBuffButton.SetActive(false);
        HUD.instance.seniorBuffButton.SetActive(false);
        HUD.instance.countDownScript.gameObject.SetActive(true);
        HUD.instance.countDownScript.StartCountDown(buffTimeString, time, EndBuff);

        PopupWindowUI.instance.PopupCancelled();
    }

    void EndBuff()
    {
        player.isBuffMode = false;
        // A decay rate of 0 and an exp rate of 1 are the no-buff values that the switch in
        // StartBuff replaces.
        player.decayRates = 0;
        player.expRates = 1;
        setBgBarDefaultColor();
        PointsPopupPool.instance.SetTextColor("FFFFFFFF");
        // The junior button comes back only after that tutorial screen has been seen and while
        // uses remain for the day.
        HUD.instance.juniorBuffButton.SetActive(FTUEManager.instance.HasScreenAlreadyBeenShown("FTUE_HatchEgg_TapHatchButton")
            && dailyBuffNum > 0);
        HUD.instance.seniorBuffButton.SetActive(FTUEManager.instance.HasScreenAlreadyBeenShown("FTUE_HatchEgg_TapHatchButton"));
        HUD.instance.countDownScript.gameObject.SetActive(false);
    }

    void setBgBarColor(BuffMode mode)
    {
        foreach (var bar in healthBar)
        {
            bar.SetBgColor(mode);
        }
    }

    void setBgBarDefaultColor()
    {
        foreach (var bar in healthBar)
        {
            bar.SetDefaultBgColor();
        }
    }

    IEnumerator WhetherToResetJuniorBuffNum()
    {
        yield return new WaitForSeconds(0.3f);
        DateTime dt = AdManager.inst.dateTimeNow;
        // With no saved date, the default is today's date, so there is no reset and the count
        // loads with a default of 5.
        DateTime lastTime = Convert.ToDateTime(PlayerPrefs.GetString(dailyBuffTimesString, dt.ToString("yyyy-MM-dd")));
        TimeSpan ts1 = new TimeSpan(dt.Ticks);
        TimeSpan ts2 = new TimeSpan(lastTime.Ticks);
        var ts = ts1.Subtract(ts2).Duration();
        // The saved date parses to midnight, so any later calendar day gives Days ≥ 1. For
        // example, 00:30 the next day is 1 day and 30 minutes later. A current time earlier than
        // the saved date also resets the count.
        if (ts.Days >= 1 || dt.Ticks < lastTime.Ticks)
        {
            Debug.Log("ResetJuniorBuffNum");
            PlayerPrefs.SetString(dailyBuffTimesString, System.DateTime.Now.ToString("yyyy-MM-dd"));// set date to today
            PlayerPrefs.SetInt(dailyBuffNumString, 5);
            dailyBuffNum = 5;
        }
        else
        {
            dailyBuffNum = PlayerPrefs.GetInt(dailyBuffNumString, 5);
        }
    }
}
