// Stand-in for the Input System package's InputSettings: holds the default dead zone and press point values.
namespace UnityEngine.InputSystem
{
    public class InputSettings
    {
        public float defaultDeadzoneMin { get; set; } = 0.125f;

        public float defaultDeadzoneMax { get; set; } = 0.925f;

        public float defaultButtonPressPoint { get; set; } = 0.5f;

        public float buttonReleaseThreshold { get; set; } = 0.75f;
    }
}
