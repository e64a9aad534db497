// Stand-in for the Unity engine's UnityEngine.Camera: every frame, before its end-of-frame step, each enabled camera
// "renders": onPreCull is called with it. Nothing is drawn.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public delegate void CameraCallback(Camera cam);

        public static CameraCallback onPreCull;

        public CameraType cameraType { get; set; } = CameraType.Game;

        internal static void RenderAll()
        {
            foreach (var camera in FindObjectsByType<Camera>(FindObjectsSortMode.None))
            {
                if (camera.isActiveAndEnabled)
                {
                    onPreCull?.Invoke(camera);
                }
            }
        }
    }

    public enum CameraType
    {
        Game = 1,
        SceneView = 2,
        Preview = 4,
        VR = 8,
        Reflection = 16,
    }
}
