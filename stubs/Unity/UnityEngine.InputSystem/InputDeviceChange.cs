// Stand-in for the Input System package's InputDeviceChange: what happened to a device.
namespace UnityEngine.InputSystem
{
    public enum InputDeviceChange
    {
        Added,
        Removed,
        UsageChanged,
        ConfigurationChanged,
    }
}
