// Stand-in for the Unity engine's UnityEngine.PlayerLoop.PostLateUpdate: player loop marker with the engine's end-of-frame phases.
namespace UnityEngine.PlayerLoop
{
    public struct PostLateUpdate
    {
        /// <summary>Resumes coroutines waiting for WaitForEndOfFrame.</summary>
        public struct FinishFrameRendering
        {
        }

        /// <summary>Destroys the objects given to Object.Destroy during the frame.</summary>
        public struct ScriptRunDelayedDestroy
        {
        }
    }
}
