// Stand-in for the Unity engine's UnityEngine.ScriptableObject: only the members that src/ calls.
using System;

namespace UnityEngine
{
    /// <summary>A data object outside the hierarchy; CreateInstance runs Awake and OnEnable.</summary>
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            return (T)CreateInstance(typeof(T));
        }

        public static ScriptableObject CreateInstance(Type type)
        {
            ScriptableObject instance = (ScriptableObject)Activator.CreateInstance(type, true);
            ScriptRunner.SendMessage(instance, "Awake");
            ScriptRunner.SendMessage(instance, "OnEnable");
            return instance;
        }
    }
}
