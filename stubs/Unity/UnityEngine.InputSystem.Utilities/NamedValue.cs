// Stand-in for the Input System package's NamedValue: one "name=value" parameter of a processor or interaction.
namespace UnityEngine.InputSystem.Utilities
{
    public struct NamedValue
    {
        public string name { get; set; }

        public PrimitiveValue value { get; set; }
    }
}
