using UnityEngine;

public static class ParticleSystemExtension
{
    /// <summary>
    /// Starts or stops emitting; particles already out live on.
    /// </summary>
    public static void setEmissionState(this ParticleSystem particles, bool emitting)
    {
        if (emitting)
        {
            particles.Play();
        }
        else
        {
            particles.Stop();
        }
    }
}
