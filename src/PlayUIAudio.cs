/*
 * Wraps AudioController.Play in an instance method, so UI events can trigger sounds by name.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayUIAudio : MonoBehaviour
{
    public void PlayClip(string audioToPlay)
    {
        AudioController.Play(audioToPlay);
    }
}
