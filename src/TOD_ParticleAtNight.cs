/*
 * Fades this object's particle emission rate up by night and down to zero otherwise; the emitter
 * stays enabled and only its rate changes.
 */
using UnityEngine;

// This component enables or disables the particle emitter on this object depending on the time of day.
[RequireComponent(typeof(ParticleSystem))]
public class TOD_ParticleAtNight : MonoBehaviour
{
    // Fading duration.
    public float fadeTime = 1.0f;

    float lerpTime;
    ParticleSystem particleComponent;
    float particleEmission;

    protected void Start()
    {
        particleComponent = GetComponent<ParticleSystem>();
        particleEmission = particleComponent.emissionRate;
        // Sets the rate at once for the first frame; the next Update restarts the fade from zero.
        particleComponent.emissionRate = TOD_Sky.Instance.IsNight ? particleEmission : 0.0f;
    }

    protected void Update()
    {
        int nightModIndex = TOD_Sky.Instance.IsNight ? 1 : -1;

        lerpTime = Mathf.Clamp01(lerpTime + nightModIndex * Time.deltaTime / fadeTime);
        particleComponent.emissionRate = Mathf.Lerp(0.0f, particleEmission, lerpTime);
    }
}
