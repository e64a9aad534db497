// Stand-in for the Unity engine's UnityEngine.Playables.PlayableAsset: an asset that builds its playables in a graph.
namespace UnityEngine.Playables
{
    public abstract class PlayableAsset : ScriptableObject
    {
        public abstract Playable CreatePlayable(PlayableGraph graph, GameObject owner);
    }
}
