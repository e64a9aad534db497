// Stand-in for the Input System package's InputActionReference: an asset that points at one action.
namespace UnityEngine.InputSystem
{
    public class InputActionReference : ScriptableObject
    {
        public InputAction action { get; private set; }

        public static InputActionReference Create(InputAction action)
        {
            InputActionReference reference = CreateInstance<InputActionReference>();
            reference.action = action;
            reference.name = action.actionMap != null ? action.actionMap.name + "/" + action.name : action.name;
            return reference;
        }
    }
}
