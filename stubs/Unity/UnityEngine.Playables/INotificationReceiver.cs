// Stand-in for the Unity engine's UnityEngine.Playables.INotificationReceiver: gets the notifications of the outputs it is added to.
namespace UnityEngine.Playables
{
    public interface INotificationReceiver
    {
        void OnNotify(Playable origin, INotification notification, object context);
    }
}
