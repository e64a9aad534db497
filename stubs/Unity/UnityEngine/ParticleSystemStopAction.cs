// Stand-in for the Unity engine's UnityEngine.ParticleSystemStopAction: what happens when a particle system stops.
namespace UnityEngine
{
    public enum ParticleSystemStopAction
    {
        None,
        Callback = 3,
    }
}
