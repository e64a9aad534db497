// Stand-in for the Unity engine's UnityEngine.Camera: every frame, before its end-of-frame step, each enabled camera
// "renders": onPreCull and the render pipeline's begin/endCameraRendering are called with it. Nothing is drawn.
// WorldToScreenPoint projects with the held field of view, clip planes and pixel size (the screen's by default).
using UnityEngine.Rendering;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public delegate void CameraCallback(Camera cam);

        public static CameraCallback onPreCull;

        public CameraType cameraType { get; set; } = CameraType.Game;

        public float fieldOfView { get; set; } = 60f;

        public float nearClipPlane { get; set; } = 0.3f;

        public int pixelWidth { get; set; } = Screen.width;

        public int pixelHeight { get; set; } = Screen.height;

        public float aspect => pixelWidth / (float)pixelHeight;

        /// <summary>The first enabled camera tagged MainCamera.</summary>
        public static Camera main
        {
            get
            {
                foreach (var camera in FindObjectsByType<Camera>(FindObjectsSortMode.None))
                {
                    if (camera.isActiveAndEnabled && camera.gameObject.CompareTag("MainCamera"))
                    {
                        return camera;
                    }
                }
                return null;
            }
        }

        /// <summary>Pixel position (origin bottom-left) and, in z, the distance in front of the camera.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float halfHeight = local.z * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            return new Vector3((local.x / (halfHeight * aspect) + 1) * 0.5f * pixelWidth, (local.y / halfHeight + 1) * 0.5f * pixelHeight, local.z);
        }

        internal static void RenderAll()
        {
            foreach (var camera in FindObjectsByType<Camera>(FindObjectsSortMode.None))
            {
                if (camera.isActiveAndEnabled)
                {
                    onPreCull?.Invoke(camera);
                    RenderPipelineManager.BeginCamera(camera);
                    RenderPipelineManager.EndCamera(camera);
                }
            }
        }
    }

    public enum CameraType
    {
        Game = 1,
        SceneView = 2,
    }
}
