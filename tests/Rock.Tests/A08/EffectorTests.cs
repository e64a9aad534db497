/*
 * Tests the PlayableEffector types, each of which drives one kind of target through Enable,
 * IsEnabled, SetTime and GetTime. It also tests PlayableContainer, which forwards those operations
 * to a list of object and effector pairs. Targets covered include particle systems, directors,
 * trails, audio sources, SimpleAnimation, behaviours and nested containers. Effectors are created
 * as ScriptableObject assets through Effector<T>, and the containers are built while their
 * GameObject is inactive so their components are in place before enable runs.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Playables;
using Xunit;

namespace Rock.Tests
{
    public class EffectorTests
    {
        /// <summary>
        /// Names the instance after its type, which the Validate message in the audio test quotes.
        /// </summary>
        static T Effector<T>() where T : PlayableEffector
        {
            var effector = ScriptableObject.CreateInstance<T>();
            effector.name = typeof(T).Name;
            return effector;
        }

        [Fact]
        public void EffectorsStartStopAndSeekTheirTargets()
        {
            Host.Reset();
            var go = new GameObject("fx");
            var child = new GameObject("child").AddComponent<ParticleSystem>();
            child.transform.SetParent(go.transform);
            var ps = go.AddComponent<ParticleSystem>();
            var particles = Effector<ParticleSystemEffector>();
            // Enabling the parent system is expected to play its child too, and disabling stops
            // both.
            particles.Enable(ps, true);
            Assert.True(particles.IsEnabled(ps) && child.isPlaying);
            particles.Enable(ps, false);
            Assert.False(particles.IsEnabled(ps) || child.isPlaying);
            // Seeking leaves the parent and the child paused at the requested time.
            particles.SetTime(ps, 2.0);
            Assert.True(ps.isPaused && child.isPaused);
            Assert.Equal(2.0, particles.GetTime(ps));

            var director = go.AddComponent<PlayableDirector>();
            var directorEffector = Effector<PlayableDirectorEffector>();
            directorEffector.Enable(director, true);
            directorEffector.SetTime(director, 1.5);
            Assert.True(directorEffector.IsEnabled(director));
            Assert.Equal(1.5, directorEffector.GetTime(director));
            directorEffector.Enable(director, false);
            Assert.False(directorEffector.IsEnabled(director));

            var trail = go.AddComponent<TrailRenderer>();
            var trailEffector = Effector<TrailRendererEffector>();
            // A fresh trail counts as enabled; disabling switches emitting off.
            Assert.True(trailEffector.IsEnabled(trail));
            trailEffector.Enable(trail, false);
            Assert.False(trail.emitting);

            // A 4-second non-looping SimpleAnimation built by PlayableTests' helper.
            var anim = PlayableTests.MakeAnimation(4f, false);
            var animEffector = Effector<SimpleAnimationEffector>();
            // Seeking works while disabled: the time moves to 1.5 while IsEnabled stays false.
            animEffector.Enable(anim, false);
            animEffector.SetTime(anim, 1.5);
            Assert.False(animEffector.IsEnabled(anim));
            Assert.Equal(1.5, animEffector.GetTime(anim));

            // BehaviourEffector drives the same animation as a Behaviour; deactivating its
            // GameObject alone must make IsEnabled report false.
            var behaviourEffector = Effector<BehaviourEffector>();
            behaviourEffector.Enable(anim, false);
            Assert.False(behaviourEffector.IsEnabled(anim));
            behaviourEffector.Enable(anim, true);
            Assert.True(behaviourEffector.IsEnabled(anim) && anim.IsPlaying);
            anim.gameObject.SetActive(false);
            Assert.False(behaviourEffector.IsEnabled(anim));
        }

        [Fact]
        public void AudioEffectorKeepsPlayingClampsTimeAndValidatesItsTarget()
        {
            Host.Reset();
            var audio = new GameObject("audio").AddComponent<AudioSource>();
            audio.clip = AudioClip.Create("clip", 44100, 1, 44100, false);
            var effector = Effector<AudioSourceEffector>();
            // A fresh effector keeps the source playing when disabled; only after KeepPlaying is
            // set to false does disabling stop it.
            effector.Enable(audio, true);
            effector.Enable(audio, false);
            Assert.True(effector.IsEnabled(audio));
            effector.KeepPlaying = false;
            effector.Enable(audio, false);
            Assert.False(effector.IsEnabled(audio));

            // The clip is 44100 samples at 44100 Hz, one second long, so seeking to 5 s is clamped
            // to just under the end, about 0.999 s.
            effector.SetTime(audio, 5.0);
            Assert.Equal(0.999f, (float)effector.GetTime(audio), 5);

            // Validate returns null for a matching target and otherwise a message naming the
            // effector and the type it requires.
            Assert.Null(effector.Validate(audio));
            Assert.Equal("'AudioSourceEffector' requires object of type 'AudioSource'", effector.Validate(audio.gameObject));

            var ps = audio.gameObject.AddComponent<ParticleSystem>();
            var particles = Effector<ParticleSystemEffector>();
            // With resimulation on, seeking backwards from 3 to 1 still reads back 1 and leaves
            // the system paused.
            particles.ResimulateOnSetTime = true;
            particles.SetTime(ps, 3.0);
            particles.SetTime(ps, 1.0);
            Assert.Equal(1.0, particles.GetTime(ps));
            Assert.True(ps.isPaused);
        }

        [Fact]
        public void ContainerPlaysOnEnableStopsOnDisableAndSeeksAll()
        {
            Host.Reset();
            var go = new GameObject("container");
            go.SetActive(false);
            var audio = new GameObject("audio").AddComponent<AudioSource>();
            // 441000 samples at 44100 Hz gives a 10-second clip, so seeking to 2 s stays inside
            // it.
            audio.clip = AudioClip.Create("clip", 441000, 1, 44100, false);
            var audioEffector = Effector<AudioSourceEffector>();
            audioEffector.KeepPlaying = false;
            var ps = new GameObject("ps").AddComponent<ParticleSystem>();
            // Reverse inverts the particle component: it stays stopped while the container plays
            // and starts playing when the container is disabled.
            var container = go.AddComponent<PlayableContainer>().Set("m_components", new[]
            {
                new PlayableComponent { Object = audio, Effector = audioEffector },
                new PlayableComponent { Object = ps, Effector = Effector<ParticleSystemEffector>(), Reverse = true },
            });

            go.SetActive(true);
            Assert.True(audio.isPlaying);
            Assert.False(ps.isPlaying);
            Assert.True(container.IsPlaying);

            // Setting Time seeks every component; DebugState keys each entry by object name with
            // the value "state, time" at two decimals.
            container.Time = 2.0;
            Assert.Equal(2.0, container.Time);
            Assert.Equal(new Dictionary<string, string> { ["audio"] = "Playing, 2.00s", ["ps"] = "Stopped, 2.00s" }, container.DebugState);

            container.enabled = false;
            Assert.False(audio.isPlaying);
            Assert.True(ps.isPlaying);
            // ResetTime returns the components to time zero, checked on the particle system.
            container.ResetTime();
            Assert.Equal(0.0, ps.time);

            // This effector lets a container act as a component of another container; its seek and
            // enable calls reach the container and its audio source.
            var nestedEffector = Effector<PlayableContainerEffector>();
            nestedEffector.SetTime(container, 3.0);
            Assert.Equal(3.0, nestedEffector.GetTime(container));
            nestedEffector.Enable(container, true);
            Assert.True(nestedEffector.IsEnabled(container) && audio.isPlaying);
        }

        [Fact]
        public void ContainerDebugStateListsComponentsOfOneObjectUnderItsName()
        {
            Host.Reset();
            var go = new GameObject("container");
            go.SetActive(false);
            var fx = new GameObject("fx");
            var ps = fx.AddComponent<ParticleSystem>();
            var director = fx.AddComponent<PlayableDirector>();
            var container = go.AddComponent<PlayableContainer>().Set("m_components", new[]
            {
                new PlayableComponent { Object = ps, Effector = Effector<ParticleSystemEffector>(), Reverse = true },
                new PlayableComponent { Object = director, Effector = Effector<PlayableDirectorEffector>() },
            });

            go.SetActive(true);
            container.Time = 1.0;
            // Both components live on fx, so they share one key and their states are joined with
            // "; " in list order.
            Assert.Equal(new Dictionary<string, string> { ["fx"] = "Stopped, 1.00s; Playing, 1.00s" }, container.DebugState);
        }
    }
}
