/*
 * Fades this object's AudioSource in by night and out otherwise, from silence up to the volume set
 * in the inspector.
 */
using UnityEngine;

// This component enables or disables the audio component on this object depending on the time of day.
[RequireComponent(typeof(AudioSource))]
public class TOD_AudioAtNight : MonoBehaviour
{
    // Fading duration.
    public float fadeTime = 1.0f;

    float lerpTime;
    AudioSource audioComponent;
    /// <summary>
    /// Peak volume, read once in Start before any fading changes it.
    /// </summary>
    float audioVolume;

    protected void Start()
    {
        audioComponent = GetComponent<AudioSource>();
        audioVolume = audioComponent.volume;
        audioComponent.enabled = TOD_Sky.Instance.IsNight;
    }

    protected void Update()
    {
        int nightModIndex = TOD_Sky.Instance.IsNight ? 1 : -1;

        // Starts at 0, so a night-time start still fades in; with fadeTime 2 it climbs 0.5 per
        // second.
        lerpTime = Mathf.Clamp01(lerpTime + nightModIndex * Time.deltaTime / fadeTime);
        audioComponent.volume = Mathf.Lerp(0.0f, audioVolume, lerpTime);
        audioComponent.enabled = audioComponent.volume > 0.0f;
    }
}
