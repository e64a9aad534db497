/*
 * Tests that PlayerLoopRegistry.Register adds a system whose callback runs once per Host frame
 * under the Update root. It also tests that Insert and Remove add and drop a subsystem at a given
 * position under a chosen root, and that inserting under a root type absent from the loop changes
 * nothing. The empty structs serve only as distinct system types.
 */
using UnityEngine;
using UnityEngine.LowLevel;
using Xunit;

namespace Rock.Tests
{
    public class PlayerLoopTests
    {
        struct CountingSystem {}
        struct FirstSystem {}
        struct MissingRoot {}

        [Fact]
        public void RegisteredSystemRunsEveryFrameInItsPhase()
        {
            Host.Reset();
            // Register is called only after the load hooks of the registry's assembly have run on
            // the freshly reset host.
            Host.RunLoadHooks(typeof(PlayerLoopRegistry).Assembly);
            int calls = 0;
            PlayerLoopRegistry.Register<UnityEngine.PlayerLoop.Update, CountingSystem>(() => calls++);

            Host.Frames(3);

            Assert.Equal(3, calls);
            // Index 4 of the root list is expected to be Update, and the new system its last
            // subsystem, so Register appends.
            var update = PlayerLoop.GetCurrentPlayerLoop().subSystemList[4];
            Assert.Equal(typeof(UnityEngine.PlayerLoop.Update), update.type);
            Assert.Equal(typeof(CountingSystem), update.subSystemList[update.subSystemList.Length - 1].type);
        }

        [Fact]
        public void InsertAtIndexAndRemoveEditTheRootsSubSystems()
        {
            var loop = PlayerLoop.GetDefaultPlayerLoop();
            // Index 2 is used as the FixedUpdate root, and its subsystem count is kept to check
            // that Remove restores it.
            int count = loop.subSystemList[2].subSystemList.Length;

            loop.Insert<UnityEngine.PlayerLoop.FixedUpdate>(typeof(FirstSystem), () => {}, 0);
            Assert.Equal(typeof(FirstSystem), loop.subSystemList[2].subSystemList[0].type);
            Assert.True(loop.subSystemList[2].subSystemList.TryFindSystemIndex(typeof(FirstSystem), out int index));
            Assert.Equal(0, index);

            loop.Remove<UnityEngine.PlayerLoop.FixedUpdate>(typeof(FirstSystem));
            Assert.Equal(count, loop.subSystemList[2].subSystemList.Length);
            Assert.False(loop.subSystemList[2].subSystemList.TryFindSystemIndex(typeof(FirstSystem), out index));
            // When the type is absent, TryFindSystemIndex is expected to return false and set
            // index to -1.
            Assert.Equal(-1, index);
        }

        [Fact]
        public void InsertUnderMissingRootIsIgnored()
        {
            var loop = PlayerLoop.GetDefaultPlayerLoop();

            loop.Insert<MissingRoot>(typeof(FirstSystem), () => {});

            // Only the root count is compared here; the loop below checks that FirstSystem was
            // added under no root.
            Assert.Equal(PlayerLoop.GetDefaultPlayerLoop().subSystemList.Length, loop.subSystemList.Length);
            foreach (var root in loop.subSystemList)
            {
                Assert.False(root.subSystemList.TryFindSystemIndex(typeof(FirstSystem), out _));
            }
        }
    }
}
