// Stand-in for the Unity engine's UnityEngine.Playables.Notification: a named notification, compared by reference.
namespace UnityEngine.Playables
{
    public class Notification : INotification
    {
        public readonly string id;

        public Notification(string name)
        {
            id = name;
        }
    }
}
