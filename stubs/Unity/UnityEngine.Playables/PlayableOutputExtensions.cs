// Stand-in for the Unity engine's UnityEngine.Playables.PlayableOutputExtensions: source, user data and notifications of an output.
namespace UnityEngine.Playables
{
    public static class PlayableOutputExtensions
    {
        public static void SetSourcePlayable<U, V>(this U output, V value)
            where U : struct, IPlayableOutput
            where V : struct, IPlayable
        {
            output.Node.source = value.Node;
        }

        public static Object GetUserData<U>(this U output) where U : struct, IPlayableOutput => output.Node.userData;

        public static void SetUserData<U>(this U output, Object value) where U : struct, IPlayableOutput => output.Node.userData = value;

        public static void AddNotificationReceiver<U>(this U output, INotificationReceiver receiver) where U : struct, IPlayableOutput
        {
            output.Node.receivers.Add(receiver);
        }

        /// <summary>Queued; the receivers get it when the current evaluation of the graph ends.</summary>
        public static void PushNotification<U>(this U output, Playable origin, INotification notification, object context = null) where U : struct, IPlayableOutput
        {
            output.Node.pending.Add((origin, notification, context));
        }
    }
}
