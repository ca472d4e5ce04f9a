/*
 * Fades this object's Light in by night and out otherwise, between zero and its inspector
 * intensity.
 */
using UnityEngine;

// This component enables or disables the light component on this object depending on the time of day.
[RequireComponent(typeof(Light))]
public class TOD_LightAtNight : MonoBehaviour
{
    // Fading duration.
    public float fadeTime = 1.0f;

    float lerpTime;
    Light lightComponent;
    /// <summary>
    /// Peak intensity, read once in Start.
    /// </summary>
    float lightIntensity;

    protected void Start()
    {
        lightComponent = GetComponent<Light>();
        lightIntensity = lightComponent.intensity;
        lightComponent.enabled = TOD_Sky.Instance.IsNight;
    }

    protected void Update()
    {
        int nightModIndex = TOD_Sky.Instance.IsNight ? 1 : -1;

        // With fadeTime 1 and 0.02 s frames the fraction steps by 0.02, so a full fade takes 50
        // frames.
        lerpTime = Mathf.Clamp01(lerpTime + nightModIndex * Time.deltaTime / fadeTime);
        lightComponent.intensity = Mathf.Lerp(0.0f, lightIntensity, lerpTime);
        lightComponent.enabled = lightComponent.intensity > 0.0f;
    }
}
