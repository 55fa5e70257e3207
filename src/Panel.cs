using UnityEngine;

public enum PanelID
{
    MainNav,
    Shop,
    UnlockFish
}

/// <summary>
/// A screen of the UI. It shows and hides with its own GameObject.
/// </summary>
public class Panel : MonoBehaviour
{
    public PanelID id;

    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public bool IsVisible()
    {
        return gameObject.activeSelf;
    }
}
