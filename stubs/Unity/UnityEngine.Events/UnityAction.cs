// Stand-in for the Unity engine's UnityEngine.Events.UnityAction delegates: only the forms that src/ uses.
namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
}
