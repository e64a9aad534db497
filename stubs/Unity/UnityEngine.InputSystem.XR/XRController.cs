// Stand-in for the Input System package's XR.XRController: a tracked controller device of the given layout.
namespace UnityEngine.InputSystem.XR
{
    public class XRController : InputDevice
    {
        public XRController(string layout, params string[] controls) : base(layout, controls)
        {
        }
    }
}
