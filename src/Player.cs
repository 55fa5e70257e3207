using UnityEngine;

public class Player : MonoBehaviour
{
    public static Player instance;
    public bool isBuffMode;
    // The rates with no boost running.
    public float decayRates = 0;
    public float expRates = 1;

    void Awake()
    {
        instance = this;
    }
}
