// Stand-in for the Unity engine's UnityEngine.Timeline.TrackAsset: holds its clips and builds its mixer with one input per clip, as Timeline compiles a track.
using System.Collections.Generic;
using UnityEngine.Playables;

namespace UnityEngine.Timeline
{
    public abstract class TrackAsset : PlayableAsset
    {
        private readonly List<TimelineClip> m_clips = new List<TimelineClip>();

        public TimelineClip CreateClip<T>() where T : PlayableAsset
        {
            TimelineClip clip = new TimelineClip { asset = CreateInstance<T>() };
            m_clips.Add(clip);
            OnCreateClip(clip);
            return clip;
        }

        /// <summary>The track mixer with each clip's playable connected to its input (weight 0 until set).</summary>
        public override Playable CreatePlayable(PlayableGraph graph, GameObject go)
        {
            Playable mixer = CreateTrackMixer(graph, go, m_clips.Count);
            for (int i = 0; i < m_clips.Count; i++)
            {
                graph.Connect(((PlayableAsset)m_clips[i].asset).CreatePlayable(graph, go), 0, mixer, i);
            }
            return mixer;
        }

        public virtual Playable CreateTrackMixer(PlayableGraph graph, GameObject go, int inputCount)
        {
            return Playable.Create(graph, inputCount);
        }

        /// <summary>Hook called when a clip is created on the track; the base does nothing.</summary>
        protected virtual void OnCreateClip(TimelineClip clip)
        {
        }
    }
}
