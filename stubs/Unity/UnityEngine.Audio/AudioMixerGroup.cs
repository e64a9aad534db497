// Stand-in for the Unity engine's UnityEngine.Audio.AudioMixerGroup: a mixer output, referenced by sources.
namespace UnityEngine.Audio
{
    public class AudioMixerGroup : Object
    {
    }
}
