// Stand-in for the Input System package's Keyboard: a device of the "Keyboard" layout with the keys given.
namespace UnityEngine.InputSystem
{
    public class Keyboard : InputDevice
    {
        public Keyboard(params string[] keys) : base("Keyboard", keys)
        {
        }
    }
}
