// Stand-in for the Unity engine (host): a legacy particle emitter (nothing is emitted).
namespace UnityEngine
{
    public class ParticleEmitter : Component
    {
    }
}
