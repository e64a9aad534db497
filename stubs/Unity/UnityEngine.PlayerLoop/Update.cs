// Stand-in for the Unity engine's UnityEngine.PlayerLoop.Update: player loop marker with the engine's script phases.
namespace UnityEngine.PlayerLoop
{
    public struct Update
    {
        /// <summary>Calls pending Start, then Update on scripts.</summary>
        public struct ScriptRunBehaviourUpdate
        {
        }

        /// <summary>Resumes coroutines waiting for the next frame, WaitForSeconds or polled instructions.</summary>
        public struct ScriptRunDelayedDynamicFrameRate
        {
        }
    }
}
