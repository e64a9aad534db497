// Stand-in for the Unity engine's UnityEngine.ISerializationCallbackReceiver: called by the loader around (de)serialization.
namespace UnityEngine
{
    public interface ISerializationCallbackReceiver
    {
        void OnBeforeSerialize();

        void OnAfterDeserialize();
    }
}
