// Stand-in for the Unity engine's UnityEngine.PlayerLoop.FixedUpdate: player loop marker with the engine's script phases.
namespace UnityEngine.PlayerLoop
{
    /// <summary>Runs 0..n times a frame, once per fixedDeltaTime of elapsed time.</summary>
    public struct FixedUpdate
    {
        /// <summary>Calls FixedUpdate on scripts.</summary>
        public struct ScriptRunBehaviourFixedUpdate
        {
        }

        /// <summary>Resumes coroutines waiting for WaitForFixedUpdate.</summary>
        public struct ScriptRunDelayedFixedFrameRate
        {
        }
    }
}
