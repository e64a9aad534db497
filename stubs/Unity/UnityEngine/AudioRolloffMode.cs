// Stand-in for the Unity engine's UnityEngine.AudioRolloffMode: how a source fades with distance.
namespace UnityEngine
{
    public enum AudioRolloffMode
    {
    }
}
