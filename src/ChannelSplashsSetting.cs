/*
 * Puts channel-specific splash textures ahead of the existing splashes of the SplashScreenManager
 * on the same GameObject during Awake. Inspector entries are indexed by channel name. The first
 * entry whose name appears, ignoring case, inside InteractiveManager.channelName is then used.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class ChannelSplashsSetting : MonoBehaviour
{
    public ChannelSplashs[] channelSplashs;

    [System.Serializable]
    public struct ChannelSplashs
    {
        public string channelName;
        public Texture2D[] splash;
    }
    /// <summary>
    /// Keyed by channel name; when a name is listed twice, only the first entry's textures are
    /// kept.
    /// </summary>
    private Dictionary<string , Texture2D[]> channelSplashsDic;

    private Texture2D[] currentSplashes;
    void Awake()
    {
        Debug.Log("ChannelSplashs->Awake");
        channelSplashsDic = new Dictionary<string, Texture2D[]>();
        for (int i = 0; i < channelSplashs.Length; i++) 
        {
            if (!channelSplashsDic.ContainsKey(channelSplashs[i].channelName))
            {
                channelSplashsDic.Add(channelSplashs[i].channelName, channelSplashs[i].splash);
            }
        }
        if (channelSplashsDic.Count <= 0)
            return;

        SplashScreenManager splashScreenManager = GetComponent<SplashScreenManager>();
        foreach (KeyValuePair<string, Texture2D[]> item in channelSplashsDic)
        {
            // Substring match ignoring case: a key "abc" matches a channel name "XAbcY"; a null or
            // empty channel name matches nothing.
            if (!string.IsNullOrEmpty(InteractiveManager.channelName) && InteractiveManager.channelName.ToLower().Contains(item.Key.ToLower()))
            {
                currentSplashes = item.Value;
                // With 2 channel textures and 3 existing splashes, temp gets 5 slots: 0–1 hold the
                // channel textures and 2–4 the originals in order.
                int lenNew = currentSplashes.Length + splashScreenManager.splashes.Length;
                Texture2D[] temp = new Texture2D[lenNew];
                for (int i = 0; i < currentSplashes.Length; i++)
                {
                    temp[i] = currentSplashes[i];
                }
                for (int i = currentSplashes.Length; i < lenNew; i++)
                {
                    temp[i] = splashScreenManager.splashes[i - currentSplashes.Length];
                }
                splashScreenManager.splashes = temp;
                // Only one channel's textures are added, even when several keys match.
                break;
            }
        }
    }
    void Update()
    {
        
    }
}
