// Stand-in for the Unity engine's UnityEngine.Rendering.RenderPipelineManager: per-camera events, raised around each
// camera's render in the frame's render step (Camera.RenderAll).
using System;

namespace UnityEngine.Rendering
{
    public static class RenderPipelineManager
    {
        public static event Action<ScriptableRenderContext, Camera> beginCameraRendering;

        public static event Action<ScriptableRenderContext, Camera> endCameraRendering;

        internal static void BeginCamera(Camera camera) => beginCameraRendering?.Invoke(default, camera);

        internal static void EndCamera(Camera camera) => endCameraRendering?.Invoke(default, camera);
    }
}
