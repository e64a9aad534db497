/*
 * An immutable pairing of an input action with a device string.
 */
using UnityEngine.InputSystem;

namespace Rock
{
    public struct InputActionDevice
    {
        public readonly InputAction Action;
        public readonly string Device;

        public InputActionDevice(InputAction action, string device)
        {
            Action = action;
            Device = device;
        }
    }
}
