// Stand-in for the Input System package's LowLevel.InputState: sets a control's value (the test's key press) and lets enabled actions react.
namespace UnityEngine.InputSystem.LowLevel
{
    public static class InputState
    {
        public static void Change(InputControl control, float value)
        {
            control.value = value;
            InputSystem.OnControlChanged(control);
        }
    }
}
