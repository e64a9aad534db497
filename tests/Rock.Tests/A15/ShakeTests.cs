/*
 * Covers the shake system: ShakeSource components, ShakeRuntime instances kept in the static
 * ActiveShakes list, their combined offsets from CalculateAll, and ShakeWindZone. NewData resets
 * the host, stops every shake left running and builds ShakeData with the given timing, so each
 * scenario starts from an empty list. Time advances in half-second frames; NormalizedTime reads
 * -0.5 halfway through fade-in, 0 to 1 through the main part and 1.5 halfway through fade-out.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

namespace Rock.Tests
{
    public class ShakeTests
    {
        static ShakeData NewData(float magnitude = 0.6f, float fadeIn = 0, float length = 5, float fadeOut = 0)
        {
            Host.Reset();
            // Iterates a snapshot so the loop is unaffected if Stop changes the list.
            foreach (var shake in ShakeRuntime.ActiveShakes.ToArray())
            {
                shake.Stop(true);
            }
            var data = ScriptableObject.CreateInstance<ShakeData>();
            data.Magnitude = magnitude;
            data.FadeInTime = fadeIn;
            data.Length = length;
            data.FadeOutTime = fadeOut;
            return data;
        }

        [Fact]
        public void ShakeSourceFadesInRunsAndFadesOut()
        {
            var data = NewData(fadeIn: 1, length: 2, fadeOut: 1);
            var source = ComponentScene.Make<ShakeSource>("Shake", data);

            Host.Frame(0.5f);
            // Halfway through the 1 s fade-in: time -0.5 and half of magnitude 0.6.
            Assert.Equal(-0.5f, source.NormalizedTime, 3);
            Assert.Equal(0.3f, source.Magnitude, 3);
            Host.Frames(3, 0.5f);
            // At 2 s the shake is 1 s into its 2 s main part, at full magnitude.
            Assert.Equal(0.5f, source.NormalizedTime, 3);
            Assert.Equal(0.6f, source.Magnitude, 3);
            Assert.Equal(3.5f, source.Roughness, 3);
            Host.Frames(3, 0.5f);
            // At 3.5 s it is halfway through the 1 s fade-out, at half magnitude again.
            Assert.Equal(1.5f, source.NormalizedTime, 3);
            Assert.Equal(0.3f, source.Magnitude, 3);
        }

        [Fact]
        public void LoopingSourceStaysInMainPartUntilDisabled()
        {
            var data = NewData(length: 1, fadeOut: 1);
            var source = ComponentScene.Make<ShakeSource>("Shake", data, "Loop", true, "m_strength", 2f);

            // 10.5 s is far past the 1 s length, yet a looping source stays in the main part at
            // full magnitude.
            Host.Frames(21, 0.5f);
            Assert.InRange(source.NormalizedTime, 0f, 1f);
            Assert.Equal(0.6f, source.Magnitude, 3);

            // Disabling ends the loop and starts the fade-out; the runtime stays listed until it
            // finishes.
            source.enabled = false;
            Host.Frames(3, 0.5f);
            Assert.True(source.NormalizedTime > 1);
            Assert.True(ShakeRuntime.ActiveShakes.Count == 1);
            Host.Frames(2, 0.5f);
            // Finished shakes are dropped during CalculateAll.
            ShakeRuntime.CalculateAll(Vector3.zero, out _, out _);
            Assert.Equal(0, ShakeRuntime.ActiveShakes.Count);
        }

        [Fact]
        public void CalculateAllScalesNoiseByDistanceAndInfluenceAndDropsFinished()
        {
            var data = NewData(magnitude: 1, length: 5);
            data.PositionInfluence = new Vector3(1, 0, 1);
            data.RotationInfluence = new Vector3(0, 2, 0);
            var runtime = new ShakeRuntime { Strength = 2 };
            runtime.Start(data, Vector3.zero);

            Host.Frame(0.5f);
            // At 200 units the contribution is zero; at 50 it is exactly half of that at the
            // origin.
            ShakeRuntime.CalculateAll(new Vector3(200, 0, 0), out var farPosition, out var farRotation);
            Assert.Equal(Vector3.zero, farPosition);
            Assert.Equal(Vector3.zero, farRotation);
            ShakeRuntime.CalculateAll(Vector3.zero, out var position, out var rotation);
            ShakeRuntime.CalculateAll(new Vector3(50, 0, 0), out var halfPosition, out _);
            Assert.NotEqual(Vector3.zero, position);
            // Zero influences keep position y and rotation x and z at zero.
            Assert.Equal(0, position.y);
            Assert.Equal(new Vector3(0, rotation.y, 0), rotation);
            Assert.InRange(position.x, -1f, 1f);
            Assert.Equal(position * 0.5f, halfPosition);

            Host.Frame(0.5f);
            ShakeRuntime.CalculateAll(Vector3.zero, out var next, out _);
            // The noise moves on as time passes.
            Assert.NotEqual(position, next);

            // Past the 5 s length the next CalculateAll drops the shake and it stops running.
            Host.Frames(10, 0.5f);
            ShakeRuntime.CalculateAll(Vector3.zero, out _, out _);
            Assert.False(runtime.IsRunning);
            Assert.Equal(0, ShakeRuntime.ActiveShakes.Count);
        }

        [Fact]
        public void WindZoneFollowsShakeMagnitudeClampedAndGated()
        {
            var data = NewData(magnitude: 100);
            var wind = ComponentScene.Add<WindZone>("Wind");
            ComponentScene.Make<ShakeWindZone>("Target", wind, "MinMagnitude", 0.2f, "MaxMagnitude", 0.5f);

            Host.Frame();
            // With no active shake the wind stays at 0.
            Assert.Equal(0f, wind.windMain);

            new ShakeRuntime().Start(data, Vector3.zero);
            Host.Frame();
            // A magnitude of 100 is clamped to MaxMagnitude 0.5.
            Assert.Equal(0.5f, wind.windMain);
        }

        [Fact]
        public void PreviewButtonPlaysOnceAtMainCamera()
        {
            var data = NewData();
            var camera = ComponentScene.Add<Camera>("Camera", new Vector3(1, 2, 3));
            camera.gameObject.tag = "MainCamera";

            // Invokes the non-public preview method, which looks for the camera tagged MainCamera.
            typeof(ShakeData).GetMethod("PlayAtMainCamera", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(data, null);

            var shake = Assert.Single(ShakeRuntime.ActiveShakes);
            Assert.True(shake.IsRunning);
            // A preview plays once and does not loop.
            Assert.False(shake.IsLooping);
        }
    }
}
