/*
 * Tests the timeline tracks that drive a material property and a particle system, plus
 * MaterialProperty's id lookup. Bind creates the track's mixer in a fresh graph and attaches it to
 * a script output whose user data is the bound object. Track configures a mixer template and adds
 * one clip per value. Tests then set input weights and step frames or evaluate, checking the
 * material or particle state, including what remains after the graph is destroyed.
 */
using UnityEngine;
using UnityEngine.Playables;
using Xunit;

namespace Rock.Tests
{
    public class TimelineTests
    {
        /// <summary>
        /// The output's user data serves as the track binding; the returned mixer lets tests set
        /// per-clip input weights.
        /// </summary>
        static Playable Bind(MaterialControlTrack track, Object binding, out PlayableGraph graph)
        {
            graph = PlayableGraph.Create("timeline");
            var mixer = track.CreatePlayable(graph, null);
            var output = ScriptPlayableOutput.Create(graph, "track");
            output.SetUserData(binding);
            output.SetSourcePlayable(mixer);
            return mixer;
        }

        /// <summary>
        /// The template's deserialization callback is run by hand after its fields are set, and
        /// each value becomes one clip input in creation order.
        /// </summary>
        static MaterialControlTrack Track(string property, bool scalar, bool revert, params Vector4[] values)
        {
            var template = new MaterialControlMixer { PropertyName = property, IsScalar = scalar, PostPlaybackRevert = revert };
            ((ISerializationCallbackReceiver)template).OnAfterDeserialize();
            var track = ScriptableObject.CreateInstance<MaterialControlTrack>();
            track.Template = template;
            foreach (var value in values)
            {
                ((MaterialControlClip)track.CreateClip<MaterialControlClip>().asset).Template.Value = value;
            }
            return track;
        }

        [Fact]
        public void MaterialTrackWritesTheWeightedSumAndRevertsToTheOriginal()
        {
            Host.Reset();
            var material = new Material((Shader)null);
            int id = Shader.PropertyToID("_Tint");
            material.SetVector(id, new Vector4(9, 9, 9, 9));
            // Weights 0.5 and 0.25 on (1,0,0,0) and (0,2,0,0) sum to (0.5,0.5,0,0); the original
            // (9,9,9,9) does not enter the blend.
            var track = Track("_Tint", false, true, new Vector4(1, 0, 0, 0), new Vector4(0, 2, 0, 0));
            var mixer = Bind(track, material, out var graph);

            mixer.SetInputWeight(0, 0.5f);
            mixer.SetInputWeight(1, 0.25f);
            graph.Play();
            Host.Frame();
            Assert.Equal(new Vector4(0.5f, 0.5f, 0, 0), material.GetVector(id));

            // With zero total weight, the original value is written back.
            mixer.SetInputWeight(0, 0f);
            mixer.SetInputWeight(1, 0f);
            Host.Frame();
            Assert.Equal(new Vector4(9, 9, 9, 9), material.GetVector(id));

            mixer.SetInputWeight(1, 1f);
            Host.Frame();
            Assert.Equal(new Vector4(0, 2, 0, 0), material.GetVector(id));
            // With revert on, destroying the graph restores the original value.
            graph.Destroy();
            Assert.Equal(new Vector4(9, 9, 9, 9), material.GetVector(id));
        }

        [Fact]
        public void ScalarMaterialTrackSetsTheFloatAndKeepsItAfterPlaybackUnlessEditing()
        {
            Host.Reset();
            var material = new Material((Shader)null);
            int id = Shader.PropertyToID("_Fade");
            material.SetFloat(id, 3f);
            // A scalar track writes only the x component, 0.5, and with revert off the value
            // survives graph destruction during play.
            var mixer = Bind(Track("_Fade", true, false, new Vector4(0.5f, 7, 7, 7)), material, out var graph);
            mixer.SetInputWeight(0, 1f);
            graph.Evaluate();
            Assert.Equal(0.5f, material.GetFloat(id));
            graph.Destroy();
            Assert.Equal(0.5f, material.GetFloat(id));

            // Outside play mode, destroying the graph restores the value from before that graph,
            // 0.5, despite revert being off.
            Application.isPlaying = false;
            mixer = Bind(Track("_Fade", true, false, new Vector4(2f, 0, 0, 0)), material, out graph);
            mixer.SetInputWeight(0, 1f);
            graph.Evaluate();
            Assert.Equal(2f, material.GetFloat(id));
            graph.Destroy();
            Assert.Equal(0.5f, material.GetFloat(id));
        }

        [Fact]
        public void ParticleTrackActivatesAndPlaysOnClipStartThenStopsAndDeactivates()
        {
            Host.Reset();
            var go = new GameObject("fx");
            var ps = go.AddComponent<ParticleSystem>();
            var child = new GameObject("child").AddComponent<ParticleSystem>();
            child.transform.SetParent(go.transform);
            go.SetActive(false);
            var track = ScriptableObject.CreateInstance<ParticleSystemControlTrack>();
            ((ParticleSystemControlClip)track.CreateClip<ParticleSystemControlClip>().asset).template.Deactivate = true;
            var graph = PlayableGraph.Create("timeline");
            var mixer = track.CreatePlayable(graph, null);
            var output = ScriptPlayableOutput.Create(graph, "track");
            output.SetUserData(ps);
            output.SetSourcePlayable(mixer);

            // When the clip starts, the inactive object is activated and the parent and child
            // systems play.
            graph.Play();
            Host.Frame();
            Assert.True(go.activeSelf);
            Assert.True(ps.isPlaying && child.isPlaying);

            // Pausing the clip input ends it: both systems stop without remaining paused, and the
            // object is deactivated.
            mixer.GetInput(0).Pause();
            Host.Frame();
            Assert.False(go.activeSelf);
            Assert.False(ps.isPlaying || ps.isPaused || child.isPlaying);
        }

        [Fact]
        public void MaterialPropertyIdFollowsTheName()
        {
            var property = new MaterialProperty { PropertyName = "_Color" };
            Assert.Equal(Shader.PropertyToID("_Color"), property.PropertyId);
            // Changing the name must update PropertyId to match.
            property.PropertyName = "_Glow";
            Assert.Equal(Shader.PropertyToID("_Glow"), property.PropertyId);
        }
    }
}
