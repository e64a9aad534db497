// Stand-in for the Unity engine's UnityEngine.AnimationClip: holds its length and loop flag (authored by the host/tests); no curves are sampled.
namespace UnityEngine
{
    public class AnimationClip : Object
    {
        public float length { get; set; }

        public bool isLooping { get; set; }
    }
}
