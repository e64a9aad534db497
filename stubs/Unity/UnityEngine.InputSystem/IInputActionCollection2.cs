// Stand-in for the Input System package's IInputActionCollection2: bindings and action lookup of an asset or map.
using System.Collections.Generic;

namespace UnityEngine.InputSystem
{
    public interface IInputActionCollection2
    {
        IEnumerable<InputBinding> bindings { get; }

        InputAction FindAction(string actionName);
    }
}
