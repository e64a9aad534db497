// Stand-in for the Input System package's Key: keyboard keys (values index the keyboard's keys).
namespace UnityEngine.InputSystem
{
    public enum Key
    {
        None = 0,
        Space = 1,
        W = 37,
        Escape = 60,
    }
}
