// This component enables or disables the audio component on this object depending on the time of day.

using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class TOD_AudioAtTime : MonoBehaviour
{
    // Volume over time.
    public AnimationCurve Volume = new AnimationCurve(new Keyframe(0.0f, 0.0f), new Keyframe(12.0f, 1.0f), new Keyframe(24.0f, 0.0f));

    AudioSource audioComponent;

    protected void Start()
    {
        audioComponent = GetComponent<AudioSource>();
    }

    protected void Update()
    {
        audioComponent.volume = Volume.Evaluate(TOD_Sky.Instance.Cycle.Hour);
        // Turns the source off wherever the curve gives zero or less, such as at midnight on the
        // default curve.
        audioComponent.enabled = audioComponent.volume > 0.0f;
    }
}
