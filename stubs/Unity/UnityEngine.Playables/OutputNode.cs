// Stand-in for an output of the Unity engine's PlayableGraph (internal): its source playable, user data and notification receivers.
using System.Collections.Generic;

namespace UnityEngine.Playables
{
    internal sealed class OutputNode
    {
        internal PlayableNode source;
        internal Object userData;
        internal readonly List<INotificationReceiver> receivers = new List<INotificationReceiver>();
        internal readonly List<(Playable origin, INotification notification, object context)> pending = new List<(Playable, INotification, object)>();

        internal OutputNode(PlayableGraphData graph)
        {
            graph.outputs.Add(this);
        }
    }
}
