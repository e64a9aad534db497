// Stand-in for the Unity engine's UnityEngine.CursorLockMode: how the cursor is confined.
namespace UnityEngine
{
    public enum CursorLockMode
    {
        None,
        Locked,
        Confined,
    }
}
