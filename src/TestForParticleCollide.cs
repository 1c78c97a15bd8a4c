using UnityEngine;

/// <summary>
/// Test for Particle Impact.
/// </summary>
public class TestForParticleCollide : MonoBehaviour
{
    public ParticleSystem part;
    void OnParticleTrigger()
    {
        // Unity calls this only when the particle system's trigger module is enabled.
        part.Play();
        Debug.Log("particle collided.");
    }
}
