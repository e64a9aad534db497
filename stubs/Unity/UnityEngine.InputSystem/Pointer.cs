// Stand-in for the Input System package's Pointer: base of pointing devices (mouse, touch, pen) of a given layout.
namespace UnityEngine.InputSystem
{
    public class Pointer : InputDevice
    {
        public Pointer(string layout, params string[] controls) : base(layout, controls)
        {
        }
    }
}
