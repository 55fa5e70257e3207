using UnityEngine;

/// <summary>
/// The tutorial. Its screens show on the Panel of this object, and each screen shown is recorded
/// in PlayerPrefs under its name.
/// </summary>
public class FTUEManager : MonoBehaviour
{
    public static FTUEManager instance;
    private Panel panel;

    void Awake()
    {
        instance = this;
        panel = GetComponent<Panel>();
    }

    void Start()
    {
        // No screen shows yet.
        HideScreen();
    }

    public bool HasScreenAlreadyBeenShown(string screen)
    {
        return PlayerPrefs.GetInt(screen, 0) == 1;
    }

    public void ShowScreen(string screen)
    {
        PlayerPrefs.SetInt(screen, 1);
        panel.Show();
    }

    public void HideScreen()
    {
        panel.Hide();
    }
}
