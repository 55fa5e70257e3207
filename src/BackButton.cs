/*
 * Makes releasing Escape click this object's Button once the button is interactable and a short
 * delay after enabling has passed. Unless willWorkDuringFTUE is set, releases are ignored while
 * the FTUEManager's Panel is visible.
 */
using UnityEngine;
using UnityEngine.UI;

public class BackButton : MonoBehaviour
{
    private Button button;
    /// <summary>
    /// With 0.25, a release 0.2 s after enabling is ignored and one at 0.3 s clicks.
    /// </summary>
    public float cooldownDuration = 0.25f;
    private float onEnableTime;
    public bool willWorkDuringFTUE = false;
    private Panel ftuePanel;

    void Awake()
    {
        button = GetComponent<Button>();
        if (button == null)
        {
            // Stops Update, which would otherwise dereference the missing button.
            this.enabled = false;
        }
    }

    private void OnEnable()
    {
        onEnableTime = Time.time;
        if (!willWorkDuringFTUE)
        {
            // Fetched on each enable, so FTUEManager.instance must exist by then.
            ftuePanel = FTUEManager.instance.GetComponent<Panel>();
        }
    }

    void Update()
    {
        if (willWorkDuringFTUE)
        {
            if (button.interactable)
            {
                if (Input.GetKeyUp(KeyCode.Escape))
                {
                    if (Time.time > onEnableTime + cooldownDuration)
                    {
                        button.onClick.Invoke();
                    }
                }
            }
        }
        else
        {
            if (!ftuePanel.IsVisible() && button.interactable)
            {
                if (Input.GetKeyUp(KeyCode.Escape))
                {
                    if (Time.time > onEnableTime + cooldownDuration)
                    {
                        button.onClick.Invoke();
                    }
                }
            }
        }
    }
}
