using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows its splashes in turn in the RawImage on this object, then loads nextScene. After a
/// logout (isShowSplash false) it loads nextScene at once.
/// </summary>
public class SplashScreenManager : MonoBehaviour
{
    public Texture2D[] splashes;
    public float splashTime = 2f;
    public string nextScene = "DemoMenu";

    void Start()
    {
        if (!InteractiveManager.Instance.isShowSplash)
        {
            Application.LoadLevel(nextScene);
            return;
        }
        StartCoroutine(ShowSplashes());
    }

    IEnumerator ShowSplashes()
    {
        RawImage image = GetComponent<RawImage>();
        foreach (Texture2D splash in splashes)
        {
            image.texture = splash;
            yield return new WaitForSeconds(splashTime);
        }
        Application.LoadLevel(nextScene);
    }
}
