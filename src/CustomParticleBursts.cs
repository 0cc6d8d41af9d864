using UnityEngine;

public class CustomParticleBursts : MonoBehaviour
{
    /// <summary>
    /// Plays every particle system under this object.
    /// </summary>
    public void Execute()
    {
        foreach (ParticleSystem particles in GetComponentsInChildren<ParticleSystem>())
        {
            particles.Play();
        }
    }
}
