using UnityEngine;

public class PointsPopupPool : MonoBehaviour
{
    public static PointsPopupPool instance;
    // The colour of the points text that the popups show.
    public Color textColor = Color.white;

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Takes the colour as RRGGBBAA.
    /// </summary>
    public void SetTextColor(string color)
    {
        ColorUtility.TryParseHtmlString("#" + color, out textColor);
    }
}
