using UnityEngine;

/// <summary>Marks a particle object to follow the UI scale; the engine stand-in draws no particles, so it changes nothing visible.</summary>
public class ParticleScaler : MonoBehaviour
{
    public static void AddParticleScaler(GameObject go)
    {
        if (go != null && go.GetComponent<ParticleScaler>() == null)
        {
            go.AddComponent<ParticleScaler>();
        }
    }
}
