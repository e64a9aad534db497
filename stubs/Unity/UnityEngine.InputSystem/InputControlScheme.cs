// Stand-in for the Input System package's InputControlScheme: a named scheme and its binding group.
namespace UnityEngine.InputSystem
{
    public struct InputControlScheme
    {
        public InputControlScheme(string name, string bindingGroup = null)
        {
            this.name = name;
            this.bindingGroup = bindingGroup ?? name;
        }

        public string name { get; }

        public string bindingGroup { get; }
    }
}
