// Stand-in for the Unity engine's UnityEngine.Playables.PlayableDirector: holds the play state and time that the code sets; no timeline is played.
namespace UnityEngine.Playables
{
    public class PlayableDirector : Behaviour
    {
        public PlayState state { get; private set; }

        public double time { get; set; }

        public void Play() => state = PlayState.Playing;

        public void Stop() => state = PlayState.Paused;
    }
}
