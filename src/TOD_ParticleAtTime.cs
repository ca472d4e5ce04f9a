// This component enables or disables the particle emitter on this object depending on the time of day.
using UnityEngine;

[RequireComponent(typeof(ParticleSystem))]
public class TOD_ParticleAtTime : MonoBehaviour
{
    // Density over time.
    public AnimationCurve Emission = new AnimationCurve(new Keyframe(0.0f, 0.0f), new Keyframe(12.0f, 1.0f), new Keyframe(24.0f, 0.0f));

    ParticleSystem particleComponent;

    protected void Start()
    {
        particleComponent = GetComponent<ParticleSystem>();
    }

    protected void Update()
    {
        // Unlike the audio and light versions, nothing is disabled here; a zero rate just stops
        // new particles.
        particleComponent.emissionRate = Emission.Evaluate(TOD_Sky.Instance.Cycle.Hour);
    }
}
