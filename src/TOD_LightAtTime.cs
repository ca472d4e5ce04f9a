// This component enables or disables the light component on this object depending on the time of day.
using UnityEngine;

[RequireComponent(typeof(Light))]
public class TOD_LightAtTime : MonoBehaviour
{
    // Intensity over time.
    public AnimationCurve Intensity = new AnimationCurve(new Keyframe(0.0f, 0.0f), new Keyframe(12.0f, 1.0f), new Keyframe(24.0f, 0.0f));

    Light lightComponent;

    protected void Start()
    {
        lightComponent = GetComponent<Light>();
    }

    protected void Update()
    {
        lightComponent.intensity = Intensity.Evaluate(TOD_Sky.Instance.Cycle.Hour);
        // Switches the light off wherever the curve gives zero or less, such as at midnight on the
        // default curve.
        lightComponent.enabled = lightComponent.intensity > 0.0f;
    }
}
