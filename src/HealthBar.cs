using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Tints the background Image on this object while a boost runs.
/// </summary>
public class HealthBar : MonoBehaviour
{
    public Color juniorBuffColor = new Color(0.35f, 1f, 1f);
    public Color seniorBuffColor = new Color(0.27f, 1f, 0.27f);
    private Image background;
    private Color defaultColor;

    void Awake()
    {
        background = GetComponent<Image>();
        defaultColor = background.color;
    }

    public void SetBgColor(BuffMode mode)
    {
        background.color = mode == BuffMode.JuniorBuff ? juniorBuffColor : seniorBuffColor;
    }

    public void SetDefaultBgColor()
    {
        background.color = defaultColor;
    }
}
