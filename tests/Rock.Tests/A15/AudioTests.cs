/*
 * Drives the audio helpers with clips made by Clip at 1000 samples per second, so an expected
 * timeSamples value equals milliseconds of clip time. The first scenario covers the AudioSource
 * extension methods. The rest build an AudioSourceLoop through NewLoop and advance Host frames of
 * 0.1 seconds to check when its start, loop and end sources play, also after pitch changes,
 * allowing five samples of slack.
 */
using System;
using UnityEngine;
using Xunit;

namespace Rock.Tests
{
    public class AudioTests
    {
        /// <summary>
        /// Mono at 1000 Hz, so Clip(1) has 1000 samples and Clip(2) has 2000.
        /// </summary>
        static AudioClip Clip(float seconds) => AudioClip.Create("Clip", (int)(seconds * 1000), 1, 1000, false);

        [Fact]
        public void AudioSourceExtensionsUsePitchSamplesAndClips()
        {
            Host.Reset();
            var source = ComponentScene.Add<AudioSource>("Source");
            // 44100 samples at 22050 Hz make a 2 second clip.
            source.clip = AudioClip.Create("Clip", 44100, 1, 22050, false);
            source.pitch = -2;
            // Length is divided by the pitch's magnitude: 2 s at pitch -2 or 2 gives 1 s.
            Assert.Equal(1.0, source.GetClipLength());
            source.pitch = 2;
            Assert.Equal(1.0, source.GetClipLength());

            source.SetNormalizedTime(0.5f);
            // Half of 44100 samples is 22050.
            Assert.Equal(22050, source.timeSamples);
            Assert.Equal(0.5f, source.GetNormalizedTime());
            // Half of the 2 s clip remains, which takes 0.5 s at pitch 2.
            Assert.Equal(0.5, source.GetRemainingLength());

            source.PlayOneShot();
            Assert.Same(source.clip, source.lastOneShot);

            var clips = new[] { Clip(1), Clip(2), Clip(3) };
            // last is passed by ref; every one of the 50 draws from three clips must pick an index
            // other than the one before.
            int last = 1;
            for (int i = 0; i < 50; i++)
            {
                int previous = last;
                source.SetRandomClip(clips, ref last);
                Assert.NotEqual(previous, last);
                Assert.Same(clips[last], source.clip);
            }

            // A range of zero gives the base pitch exactly; 0.1 allows 0.9 to 1.1.
            source.SetRandomPitch(1, 0);
            Assert.Equal(1f, source.pitch);
            source.SetRandomPitch(1, 0.1f);
            Assert.InRange(source.pitch, 0.9f, 1.1f);
        }

        /// <summary>
        /// Keeps the object inactive while the private m_audioSource and m_loop fields and the
        /// three clips are set, so the component sees them once it is enabled.
        /// </summary>
        static AudioSourceLoop NewLoop(bool loop = true)
        {
            Host.Reset();
            var go = new GameObject("Loop");
            go.SetActive(false);
            var loopSource = go.AddComponent<AudioSource>();
            var player = go.AddComponent<AudioSourceLoop>();
            player.Set("m_audioSource", loopSource).Set("m_loop", loop);
            player.StartClip = Clip(1);
            player.LoopClip = Clip(2);
            player.EndClip = Clip(1);
            go.SetActive(true);
            return player;
        }

        [Fact]
        public void LoopPlaysStartThenLoopAndSoftStopSchedulesTheEnd()
        {
            var player = NewLoop();
            // The component adds two AudioSources to the one it was given.
            Assert.Equal(3, player.gameObject.GetComponents<AudioSource>().Length);
            // The loop source already counts as playing while scheduled after the start clip; with
            // looping on, the end source is not scheduled yet.
            Assert.True(player.StartSource.isPlaying && player.LoopSource.isPlaying);
            Assert.False(player.EndSource.isPlaying);

            // At 3.5 s the 1 s start clip has ended and the 2 s loop, begun at 1 s, is 0.5 s into
            // its second pass: 500 samples.
            Host.Frames(35, 0.1f);
            Assert.False(player.StartSource.isPlaying);
            Assert.InRange(player.LoopSource.timeSamples, 500 - 5, 500 + 5);

            // Disabling is a soft stop that schedules the end clip at once.
            player.enabled = false;
            Assert.True(player.EndSource.isPlaying);
            // The current loop pass ends at 5 s, so at 5.5 s the loop has stopped and the 1 s end
            // clip plays; by 6.5 s it has finished.
            Host.Frames(20, 0.1f);
            Assert.False(player.LoopSource.isPlaying);
            Assert.True(player.EndSource.isPlaying);
            Host.Frames(10, 0.1f);
            Assert.False(player.EndSource.isPlaying);
        }

        [Fact]
        public void NonLoopingPlaySchedulesEndAndStopStopsAll()
        {
            var player = NewLoop(loop: false);
            Assert.True(player.EndSource.isPlaying);
            Host.Frames(5, 0.1f);
            // At 0.5 s half the start clip remains; at pitch 0.5 it ends at 1.5 s and the 2 s loop
            // then takes 4 s, until 5.5 s.
            player.Pitch = 0.5f;
            Host.Frames(45, 0.1f);
            Assert.True(player.LoopSource.isPlaying);
            // At 5 s the end clip has not begun.
            Assert.Equal(0, player.EndSource.timeSamples);
            Host.Frames(10, 0.1f);
            Assert.False(player.LoopSource.isPlaying);
            // At 6 s the end clip has run 0.5 s at pitch 0.5, which is 0.25 s of clip time, 250
            // samples.
            Assert.InRange(player.EndSource.timeSamples, 250 - 5, 250 + 5);

            player.Stop();
            Assert.False(player.EndSource.isPlaying);
        }

        [Fact]
        public void NegativePitchStartsTheLoopAfterTheStartClip()
        {
            var player = NewLoop(loop: false);
            player.Stop();
            player.Pitch = -1;
            player.Play();
            Host.Frames(5, 0.1f);
            // After 0.5 s the 1 s start clip is still playing at pitch -1, so the loop did not
            // start early and neither later source has moved.
            Assert.Equal(0, player.LoopSource.timeSamples);
            Assert.Equal(0, player.EndSource.timeSamples);
        }

        [Fact]
        public void SettersReachAllSourcesAndPitchReschedules()
        {
            var player = NewLoop();
            player.Volume = 0.5f;
            foreach (var source in player.gameObject.GetComponents<AudioSource>())
            {
                Assert.Equal(0.5f, source.volume);
            }

            // At pitch 2 the start clip ends at 0.5 s; by 0.6 s the loop has run 0.1 s, 0.2 s of
            // clip time, 200 samples.
            player.Pitch = 2;
            Host.Frames(6, 0.1f);
            Assert.False(player.StartSource.isPlaying);
            Assert.InRange(player.LoopSource.timeSamples, 200 - 5, 200 + 5);

            var go = player.gameObject;
            // Destroying the component removes the two sources it added and keeps the one it was
            // given.
            UnityEngine.Object.Destroy(player);
            Host.Frame();
            Assert.Single(go.GetComponents<AudioSource>());
        }
    }
}
