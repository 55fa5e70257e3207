/*
 * Switches screens by panel id, hiding one Panel and showing another; each is found by a linear
 * search of the panels array, where the first match wins.
 */
using UnityEngine;

public class PanelManager : MonoBehaviour
{
    public static PanelManager Instance;
    public Panel[] panels;

    void Awake()
    {
        Instance = this;
    }

    public void DisableScreen(PanelID id)
    {
        GetPanel(id).Hide();
    }

    public void SwitchToScreen(PanelID from, PanelID to)
    {
        GetPanel(from).Hide();
        GetPanel(to).Show();
    }

    Panel GetPanel(PanelID id)
    {
        return System.Array.Find(panels, p => p.id == id);
    }
}
