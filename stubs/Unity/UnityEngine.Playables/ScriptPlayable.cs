// Stand-in for the Unity engine's UnityEngine.Playables.ScriptPlayable<T>: a playable driving a clone of a PlayableBehaviour.
using System;

namespace UnityEngine.Playables
{
    public struct ScriptPlayable<T> : IPlayable where T : PlayableBehaviour, new()
    {
        internal PlayableNode m_node;

        PlayableNode IPlayable.Node => m_node;

        /// <summary>The behaviour is template.Clone(), or a new T without template.</summary>
        public static ScriptPlayable<T> Create(PlayableGraph graph, T template, int inputCount = 0)
        {
            T behaviour = template != null ? (T)template.Clone() : new T();
            return new ScriptPlayable<T> { m_node = new PlayableNode(graph.Data, behaviour, inputCount) };
        }

        public T GetBehaviour() => (T)m_node.behaviour;

        public static implicit operator Playable(ScriptPlayable<T> playable) => new Playable(playable.m_node);

        public static explicit operator ScriptPlayable<T>(Playable playable)
        {
            if (playable.m_node != null && !(playable.m_node.behaviour is T))
            {
                throw new InvalidCastException("Incompatible playable type: " + typeof(T).Name);
            }
            return new ScriptPlayable<T> { m_node = playable.m_node };
        }
    }
}
