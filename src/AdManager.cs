using System;
using UnityEngine;

/// <summary>
/// Plays rewarded videos through InteractiveManager and counts those watched.
/// </summary>
public class AdManager : MonoBehaviour
{
    public static AdManager inst;
    public int watchRewardVideoCount;
    public DateTime dateTimeNow;

    void Awake()
    {
        inst = this;
    }

    void Update()
    {
        dateTimeNow = TimeValidator.Instance.GetRealTime();
    }

    /// <summary>
    /// With video ads switched off, or this ad disabled in the ad settings, the "not open" hint
    /// shows and onFail runs. The Android side reports no cancel, so onCancel is not called.
    /// </summary>
    public static void ShowVideoAd(string adName, Action onComplete, Action onFail, Action onCancel)
    {
        InteractiveManager manager = InteractiveManager.Instance;
        if (!InteractiveManager.isADs[3] || !manager.IsAdEnable(adName))
        {
            manager.ShowHintBar();
            if (onFail != null) onFail();
            return;
        }
        manager.OnRewardVideoRewardedCallback = pid => { if (onComplete != null) onComplete(); };
        manager.OnRewardVideoFailedCallback = () => { if (onFail != null) onFail(); };
        manager.show_video(adName);
    }
}
