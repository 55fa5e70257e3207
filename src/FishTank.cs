/*
 * Registers itself as the static instance when it wakes.
 */
using UnityEngine;

public class FishTank : MonoBehaviour
{
    public static FishTank instance;

    void Awake()
    {
        instance = this;
    }
}
