// Stand-in for an output of the Unity engine's PlayableGraph (internal): its source playable, user data, target and notification receivers.
using System.Collections.Generic;

namespace UnityEngine.Playables
{
    internal sealed class OutputNode
    {
        internal PlayableGraphData graph;
        internal string name;
        internal PlayableNode source;
        internal Object userData;
        internal Object target;
        internal readonly List<INotificationReceiver> receivers = new List<INotificationReceiver>();
        internal readonly List<(Playable origin, INotification notification, object context)> pending = new List<(Playable, INotification, object)>();

        internal OutputNode(PlayableGraphData graph, string name, Object target)
        {
            this.graph = graph;
            this.name = name;
            this.target = target;
            graph.outputs.Add(this);
        }
    }
}
