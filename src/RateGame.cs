using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The rate panel, which is this object. Rating the game records it in "GameRated".
/// </summary>
public class RateGame : MonoBehaviour
{
    public static RateGame Instance;
    public Text userMessage;

    void Awake()
    {
        Instance = this;
        HideAllPanel();
    }

    public void ShowRatePanel(string sku, string channel)
    {
        gameObject.SetActive(true);
    }

    public void HideAllPanel()
    {
        gameObject.SetActive(false);
    }

    // Wired to the rate button.
    public void RateClicked()
    {
        PlayerPrefs.SetInt("GameRated", 1);
        InteractiveManager.Instance.RateToTalkingData("1", userMessage.text);
        HideAllPanel();
    }
}
