/*
 * Tests StateMachine, ComponentType and ReflectionCache. StateMachine calls the method marked with
 * [State] for an enum value, or does nothing when no method has that mark. ComponentType resolves
 * a type from its name. ReflectionCache returns a member's info, and for fields also their byte
 * offset, the same member on each call.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Xunit;

namespace Rock.Tests
{
    public class ReflectionTests
    {
        enum Phase { Idle, Run, Stop }

        enum Move { Walk, Jump }

        /// <summary>
        /// The marked methods mix private and public access, two enum types, and one method with a
        /// parameter. Phase.Stop and Move.Walk are left unmarked on purpose.
        /// </summary>
        class Machine
        {
            public readonly List<string> Log = new List<string>();

            [State(Phase.Idle)]
            void Idle() => Log.Add("idle");

            [State(Phase.Run)]
            public void Run() => Log.Add("run");

            [State(Move.Jump)]
            void Jump(int height) => Log.Add("jump " + height);
        }

        struct Sample
        {
            public int A;
            /// <summary>
            /// B is a long after an int, so it is aligned to 8 bytes, and the offset checked below
            /// is 8.
            /// </summary>
            public long B;
            public int Sum => A + (int)B;
        }

        [Fact]
        public void StateMachineCallsTheMethodMarkedForTheState()
        {
            var machine = new Machine();

            StateMachine.Run(machine, Phase.Run);
            // Stop and Walk have no method, so these calls log nothing. The 3 passed with Jump
            // reaches its parameter.
            StateMachine.Run(machine, Phase.Stop);
            StateMachine.Run(machine, Move.Jump, 3);
            StateMachine.Run(machine, Move.Walk, 1);
            // Get returns a delegate even for the private Idle method. For an unmarked state it
            // returns null, as the assert below checks.
            StateMachine.Get<Machine, Phase, Action<Machine>>(Phase.Idle)(machine);

            Assert.Equal(new[] { "run", "jump 3", "idle" }, machine.Log);
            Assert.Null(StateMachine.Get<Machine, Phase, Action<Machine>>(Phase.Stop));
        }

        [Theory]
        [InlineData("ObjectNameComparer", typeof(ObjectNameComparer))]
        [InlineData("System.String", typeof(string))]
        [InlineData("No.Such.Type", null)]
        [InlineData(null, null)]
        public void ComponentTypeFindsTypesByName(string name, Type expected)
        {
            var componentType = new ComponentType { FullName = name };

            // An unknown name or a null name makes TryGetType return false, and the type and the
            // Type property are then null.
            Assert.Equal(expected != null, componentType.TryGetType(out Type type));
            Assert.Equal(expected, type);
            Assert.Equal(expected, componentType.Type);
        }

        [Fact]
        public void ReflectionCacheReturnsTheMemberAndFieldOffset()
        {
            ReflectionCache.Value field = ReflectionCache.GetInfo(typeof(Sample), "B");
            ReflectionCache.Value property = ReflectionCache.GetInfo(typeof(Sample), "Sum");

            Assert.Equal(typeof(Sample).GetField("B"), field.Member);
            Assert.Equal(8, field.RuntimeOffset);
            Assert.IsAssignableFrom<PropertyInfo>(property.Member);
            // A property has no field offset and reports -1. An unknown name returns a Value whose
            // Member is null, with no exception.
            Assert.Equal(-1, property.RuntimeOffset);
            Assert.Null(ReflectionCache.GetInfo(typeof(Sample), "Missing").Member);
            // Repeated lookups return the same MemberInfo instance.
            Assert.Same(field.Member, ReflectionCache.GetInfo(typeof(Sample), "B").Member);
        }
    }
}
