// Stand-in for the Unity engine's UnityEngine.PlayerLoop.PreLateUpdate: player loop marker with the engine's script phase.
namespace UnityEngine.PlayerLoop
{
    public struct PreLateUpdate
    {
        /// <summary>Ticks the playing GameTime playable graphs.</summary>
        public struct DirectorUpdateAnimationBegin
        {
        }

        /// <summary>Calls LateUpdate on scripts.</summary>
        public struct ScriptRunBehaviourLateUpdate
        {
        }
    }
}
