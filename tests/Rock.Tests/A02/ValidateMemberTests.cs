/*
 * Checks [Validate] on methods and properties. ValidatorRunner reads the member's value by calling
 * the method or getter, and the attribute turns that return value into errors. Checks covers each
 * return kind: bool, string, arrays, lazy sequences, ValidationErrors and an unsupported int.
 * Repairable shows a validation method reading ValidateAttribute.ApplyFix, which only works while
 * the runner's context is set.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Rock.Tests
{
    public class ValidateMemberTests
    {
        public class Engine : MonoBehaviour
        {
            public float Speed;

            /// <summary>
            /// The result is a bool, and false becomes the attribute's message.
            /// </summary>
            [Validate("Speed must be positive")]
            private bool HasSpeed() => Speed > 0;
        }

        private class Checks
        {
            [Validate("Broken")] private bool Passed => true;
            [Validate("Broken")] private bool Failed => false;
            [Validate("Broken")] private string Message() => "too far";
            [Validate("Broken")] private string Nothing() => null;
            /// <summary>
            /// The DefaultMessage entry is replaced by the attribute's message, which gives
            /// "a|Broken".
            /// </summary>
            [Validate("Broken")] private string[] Messages() => new[] { "a", ValidationErrors.DefaultMessage };
            /// <summary>
            /// The iterator is enumerated, so its "b" is reported.
            /// </summary>
            [Validate("Broken")] private IEnumerable<string> Lazy() { yield return "b"; }
            /// <summary>
            /// The default error becomes "Broken", followed by the added "c".
            /// </summary>
            [Validate("Broken")] private ValidationErrors Errors() => ValidationErrors.DefaultErrorNoFix + "c";
            /// <summary>
            /// An int return is not supported, so it is reported as an error naming Int32.
            /// </summary>
            [Validate("Broken")] private int Number() => 3;
            /// <summary>
            /// With no message given, the default text "Validation failed" is used.
            /// </summary>
            [Validate] private bool Defaulted => false;
        }

        private class Repairable
        {
            public bool Repaired;

            [Validate("Needs repair")]
            private ValidationErrors Check()
            {
                // ApplyFix reflects the validation run in progress, so the repair happens inside
                // the check itself.
                if (!Repaired && ValidateAttribute.ApplyFix)
                {
                    Repaired = true;
                }
                // Returning DefaultErrorWithFix makes IsFixAvailable true, and "Needs repair"
                // replaces the default text.
                return Repaired ? ValidationErrors.None : ValidationErrors.DefaultErrorWithFix;
            }
        }

        public ValidateMemberTests()
        {
            Host.Reset();
        }

        [Fact]
        public void ValidateMethod_TurnsFalseIntoTheMessage()
        {
            var engine = new GameObject("engine").AddComponent<Engine>();
            Assert.Equal(new[] { "Speed must be positive" }, ValidatorRunner.Validate(engine, "HasSpeed").Errors.ToArray());

            engine.Speed = 2;
            Assert.False(ValidatorRunner.Validate(engine, "HasSpeed").HasErrors);
        }

        [Theory]
        [InlineData("Passed", "")]
        [InlineData("Failed", "Broken")]
        [InlineData("Message", "too far")]
        [InlineData("Nothing", "")]
        [InlineData("Messages", "a|Broken")]
        [InlineData("Lazy", "b")]
        [InlineData("Errors", "Broken|c")]
        [InlineData("Number", "Unknown validation member return type Int32")]
        [InlineData("Defaulted", "Validation failed")]
        public void ValidateMember_ReturnKinds(string member, string expected)
        {
            // Errors are joined with "|" so that each row compares a single string. No errors give
            // "".
            Assert.Equal(expected, string.Join("|", ValidatorRunner.Validate(new Checks(), member).Errors.ToArray()));
        }

        [Fact]
        public void ValidateMember_ApplyFixReadsTheCurrentContext()
        {
            var repairable = new Repairable();
            var errors = ValidatorRunner.Validate(repairable, "Check");
            Assert.Equal(new[] { "Needs repair" }, errors.Errors.ToArray());
            Assert.True(errors.IsFixAvailable);

            // With applyFix the check repairs itself and then returns None.
            Assert.False(ValidatorRunner.Validate(repairable, "Check", applyFix: true).HasErrors);
            Assert.True(repairable.Repaired);

            // Outside Validate no context is set, so reading ApplyFix throws.
            Assert.Throws<NullReferenceException>(() => ValidateAttribute.ApplyFix);
        }
    }
}
