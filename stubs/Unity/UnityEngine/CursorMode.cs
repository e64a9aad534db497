// Stand-in for the Unity engine's UnityEngine.CursorMode: how a cursor image is drawn.
namespace UnityEngine
{
    public enum CursorMode
    {
        Auto,
    }
}
