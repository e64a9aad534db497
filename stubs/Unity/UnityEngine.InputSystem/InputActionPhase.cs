// Stand-in for the Input System package's InputActionPhase: where an action is in its press cycle.
namespace UnityEngine.InputSystem
{
    public enum InputActionPhase
    {
        Waiting,
        Started,
        Performed,
    }
}
