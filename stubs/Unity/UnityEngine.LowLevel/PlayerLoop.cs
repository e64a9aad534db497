// Stand-in for the Unity engine's UnityEngine.LowLevel.PlayerLoop: only the members that src/ calls.
using UnityEngine.PlayerLoop;

namespace UnityEngine.LowLevel
{
    /// <summary>The player loop that Host.Frame walks: the one set last (copies in, copies out).</summary>
    public static class PlayerLoop
    {
        private static PlayerLoopSystem s_current = GetDefaultPlayerLoop();

        internal static PlayerLoopSystem Current => s_current;

        public static PlayerLoopSystem GetCurrentPlayerLoop()
        {
            return Copy(s_current);
        }

        public static void SetPlayerLoop(PlayerLoopSystem loop)
        {
            s_current = Copy(loop);
        }

        /// <summary>The seven roots in order; the engine's input update is a sub-system of PreUpdate, the script phases of FixedUpdate, Update, PreLateUpdate and PostLateUpdate.</summary>
        public static PlayerLoopSystem GetDefaultPlayerLoop()
        {
            // Far smaller than Unity's default loop: Initialization and EarlyUpdate are empty, and
            // every other root holds only the steps listed, wired to this stub's own runners,
            // where Unity's roots contain many more engine sub-systems.
            return new PlayerLoopSystem
            {
                subSystemList = new[]
                {
                    Root(typeof(Initialization)),
                    Root(typeof(EarlyUpdate)),
                    Root(typeof(FixedUpdate),
                        Step(typeof(FixedUpdate.ScriptRunBehaviourFixedUpdate), ScriptRunner.FixedUpdateStep),
                        Step(typeof(FixedUpdate.ScriptRunDelayedFixedFrameRate), ScriptRunner.FixedCoroutineStep)),
                    Root(typeof(PreUpdate),
                        Step(typeof(PreUpdate.NewInputUpdate), InputSystem.InputSystem.Update)),
                    Root(typeof(Update),
                        Step(typeof(Update.ScriptRunBehaviourUpdate), ScriptRunner.UpdateStep),
                        Step(typeof(Update.ScriptRunDelayedDynamicFrameRate), ScriptRunner.CoroutineStep)),
                    Root(typeof(PreLateUpdate),
                        Step(typeof(PreLateUpdate.DirectorUpdateAnimationBegin), Playables.PlayableGraphData.Tick),
                        Step(typeof(PreLateUpdate.ScriptRunBehaviourLateUpdate), ScriptRunner.LateUpdateStep)),
                    Root(typeof(PostLateUpdate),
                        Step(typeof(PostLateUpdate.FinishFrameRendering), ScriptRunner.EndOfFrameStep),
                        Step(typeof(PostLateUpdate.ScriptRunDelayedDestroy), ScriptRunner.DestroyStep)),
                },
            };
        }

        private static PlayerLoopSystem Root(System.Type type, params PlayerLoopSystem[] subSystems)
        {
            return new PlayerLoopSystem { type = type, subSystemList = subSystems };
        }

        private static PlayerLoopSystem Step(System.Type type, PlayerLoopSystem.UpdateFunction step)
        {
            return new PlayerLoopSystem { type = type, updateDelegate = step, subSystemList = new PlayerLoopSystem[0] };
        }

        private static PlayerLoopSystem Copy(PlayerLoopSystem system)
        {
            PlayerLoopSystem copy = system;
            if (system.subSystemList != null)
            {
                copy.subSystemList = new PlayerLoopSystem[system.subSystemList.Length];
                for (int i = 0; i < system.subSystemList.Length; i++)
                {
                    copy.subSystemList[i] = Copy(system.subSystemList[i]);
                }
            }
            return copy;
        }
    }
}
