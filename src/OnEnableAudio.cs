/*
 * Plays the Spooky_Tank sound every time this component is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class OnEnableAudio : MonoBehaviour
{
    void OnEnable()
    {
        AudioController.Play("Spooky_Tank");
    }
}
