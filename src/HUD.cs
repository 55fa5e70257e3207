/*
 * Holds the HUD's boost buttons and countdown behind a static instance set on wake.
 */
using UnityEngine;

public class HUD : MonoBehaviour
{
    public static HUD instance;
    public GameObject juniorBuffButton;
    public GameObject seniorBuffButton;
    public CountDownScript countDownScript;

    void Awake()
    {
        instance = this;
    }
}
