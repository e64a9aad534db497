// Stand-in for the Unity engine's UnityEngine.ISerializationCallbackReceiver: callbacks around serialization (the loader, or a test, calls them).
namespace UnityEngine
{
    public interface ISerializationCallbackReceiver
    {
        void OnBeforeSerialize();

        void OnAfterDeserialize();
    }
}
