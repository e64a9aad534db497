using UnityEngine;
using UnityEngine.LowLevel;
using Xunit;

namespace Rock.Tests
{
    public class PlayerLoopTests
    {
        struct CountingSystem {}

        [Fact]
        public void RegisteredSystemRunsEveryFrameInItsPhase()
        {
            Host.Reset();
            Host.RunLoadHooks(typeof(PlayerLoopRegistry).Assembly);
            int calls = 0;
            PlayerLoopRegistry.Register<UnityEngine.PlayerLoop.Update, CountingSystem>(() => calls++);

            Host.Frames(3);

            Assert.Equal(3, calls);
            var update = PlayerLoop.GetCurrentPlayerLoop().subSystemList[4];
            Assert.Equal(typeof(UnityEngine.PlayerLoop.Update), update.type);
            Assert.Equal(typeof(CountingSystem), update.subSystemList[update.subSystemList.Length - 1].type);
        }
    }
}
