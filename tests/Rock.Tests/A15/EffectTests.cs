/*
 * Checks the gameplay effect components against a reset Host. Events raised on a GameObject reach
 * delegates and EventHandlerBehaviour components through a GameObjectEvents component that appears
 * only once something subscribes. Components whose serialized fields must exist before Awake are
 * built with ComponentScene.Make, or on an inactive object filled through Set, then activated. The
 * per-camera check hooks RenderPipelineManager.beginCameraRendering, and the pause check reuses
 * NetworkTests.StartHost to change how many connections exist.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Animations;
using UnityEngine.Networking;
using UnityEngine.Rendering;
using Xunit;

namespace Rock.Tests
{
    public class EffectTests
    {
        /// <summary>
        /// Adds every int it receives while enabled.
        /// </summary>
        public class Damage : EventHandlerBehaviour<int>
        {
            public int Total;

            protected override void OnEvent(int args) => Total += args;
        }

        [Fact]
        public void GameObjectEventsReachEachHandlerOfTheType()
        {
            Host.Reset();
            var go = new GameObject("Unit");
            string log = "";
            EventHandler<int> first = v => log += "a" + v;
            // Raising with no subscribers creates no GameObjectEvents component.
            go.Raise(1);
            Assert.Null(go.GetComponent<GameObjectEvents>());

            go.Subscribe(first);
            go.Subscribe<int>(v => log += "b" + v);
            // Subscribed for string, so int raises never reach it.
            go.Subscribe<string>(v => log += v);
            go.Raise(2);
            go.Unsubscribe(first);
            go.Raise(3);
            // Raise 2 reaches both int handlers; after first is removed, Raise 3 reaches only the
            // second.
            Assert.Equal("a2b2b3", log);

            // Reads the non-public Subscribers dictionary, keyed by the event type's short name.
            var subscribers = (System.Collections.IDictionary)typeof(GameObjectEvents)
                .GetProperty("Subscribers", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(go.GetComponent<GameObjectEvents>());
            Assert.True(subscribers.Contains("Int32") && subscribers.Contains("String"));

            var child = new GameObject("Child");
            child.transform.SetParent(go.transform);
            child.SetActive(false);
            var damage = child.AddComponent<Damage>();
            // Calls the non-public Reset while the child is inactive, linking the handler to the
            // parent's GameObjectEvents.
            typeof(Damage).GetMethod("Reset", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(damage, null);
            Assert.Same(go.GetComponent<GameObjectEvents>(), damage.Events);
            child.SetActive(true);
            go.Raise(4);
            // A disabled handler skips events, so the total stays at 4.
            damage.enabled = false;
            go.Raise(5);
            Assert.Equal(4, damage.Total);
        }

        [Fact]
        public void UserColorWritesBlocksWhileEnabledAndSavesItsColor()
        {
            Host.Reset();
            var first = ComponentScene.Add<MeshRenderer>("First");
            var second = ComponentScene.Add<MeshRenderer>("Second");
            var block = new MaterialPropertyBlock();
            // Renderers and color are set before Awake; enabling writes red into the first
            // renderer's block under _Color.
            var user = ComponentScene.Make<UserColor>("m_renderers", new Renderer[] { first }, "m_color", Color.red);
            first.GetPropertyBlock(block);
            Assert.Equal(Color.red, block.GetColor("_Color"));

            user.Color = Color.blue;
            // Disabling clears the block on its renderers.
            user.enabled = false;
            first.GetPropertyBlock(block);
            Assert.True(block.isEmpty);
            user.enabled = true;
            // Replacing the list clears the old renderer and writes the current color to the new
            // one.
            user.Renderers = new Renderer[] { second };
            first.GetPropertyBlock(block);
            Assert.True(block.isEmpty);
            second.GetPropertyBlock(block);
            Assert.Equal(Color.blue, block.GetColor("_Color"));
            // A null entry is accepted, and a later assignment replaces the whole list.
            user.Renderers = new Renderer[] { null, second };
            user.Renderers = new Renderer[] { first };
            Assert.Same(first, Assert.Single(user.Renderers));

            // Only the color has to survive the save and load into a fresh UserColor.
            var data = GameObjectSaver.Save(user.gameObject, null);
            var other = ComponentScene.Make<UserColor>();
            GameObjectSaver.Load(other.gameObject, data);
            Assert.Equal(Color.blue, other.Color);
        }

        [Fact]
        public void PerCameraEffectGivesEachGameCameraAnInstanceVisibleOnlyDuringItsRender()
        {
            Host.Reset();
            var prefab = new GameObject("Prefab");
            // Inactive so the PerCameraEffectInstance fields are in place before it wakes.
            prefab.SetActive(false);
            var mesh = new GameObject("Mesh") { layer = 5 };
            mesh.transform.SetParent(prefab.transform);
            var renderer = mesh.AddComponent<MeshRenderer>();
            // m_enabled is an AudioSource switched along with the instance; the mesh starts on
            // layer 5 and is kept on layer 31 outside its own camera's render.
            var instancePrefab = prefab.AddComponent<PerCameraEffectInstance>()
                .Set("m_enabled", prefab.AddComponent<AudioSource>()).Set("m_renderers", new Renderer[] { renderer }).Set("m_invisibleLayer", 31);
            prefab.SetActive(true);
            var effect = ComponentScene.Make<PerCameraEffect>("m_prefab", instancePrefab, "m_rotateWithCamera", true);
            var camera = ComponentScene.Add<Camera>("Camera");
            var scene = ComponentScene.Add<Camera>("SceneView");
            // The scene view camera gets no instance, so one frame leaves a single child.
            scene.cameraType = CameraType.SceneView;
            int layerDuringRender = -1;
            // Records the instance mesh's layer only when the game camera begins rendering.
            Action<ScriptableRenderContext, Camera> probe = (c, cam) => layerDuringRender = cam == camera ? effect.transform.GetChild(0).GetChild(0).gameObject.layer : layerDuringRender;
            RenderPipelineManager.beginCameraRendering += probe;
            try
            {
                Host.Frame();
            }
            finally
            {
                // Unhooked in finally so the probe cannot fire in later scenarios.
                RenderPipelineManager.beginCameraRendering -= probe;
            }

            Assert.Equal(1, effect.transform.childCount);
            var instance = effect.transform.GetChild(0).GetComponent<PerCameraEffectInstance>();
            // Layer 5 while its camera renders, 31 afterwards.
            Assert.Equal(5, layerDuringRender);
            Assert.Equal(31, instance.transform.GetChild(0).gameObject.layer);
            // The instance follows its camera through a position constraint, and
            // m_rotateWithCamera turns on the rotation constraint.
            Assert.Same(camera.transform, instance.GetComponent<PositionConstraint>().sources[0].sourceTransform);
            Assert.True(instance.GetComponent<RotationConstraint>().constraintActive);

            // Disabling or enabling the effect switches the instance and its AudioSource with it.
            effect.enabled = false;
            Assert.False(instance.enabled || instance.GetComponent<AudioSource>().enabled);
            effect.enabled = true;
            Assert.True(instance.enabled && instance.GetComponent<AudioSource>().enabled);

            var second = ComponentScene.Add<Camera>("Second");
            Host.Frame();
            Assert.Equal(2, effect.transform.childCount);
            UnityEngine.Object.Destroy(camera.gameObject);
            // Within three frames of the camera's destruction its instance is gone.
            Host.Frames(3);
            Assert.Equal(1, effect.transform.childCount);
        }

        [Fact]
        public void ShaderWarmupWarmsOnlyCollectionsNotYetWarm()
        {
            Host.Reset();
            var cold = new ShaderVariantCollection { name = "Cold" };
            var warm = new ShaderVariantCollection { name = "Warm" };
            warm.WarmUp();
            // Console output is redirected to capture the warmup log and restored in finally even
            // if Make throws.
            var output = Console.Out;
            var log = new StringWriter();
            Console.SetOut(log);
            try
            {
                ComponentScene.Make<ShaderWarmup>("m_collections", new[] { cold, warm });
            }
            finally
            {
                Console.SetOut(output);
            }

            Assert.True(cold.isWarmedUp);
            Assert.Contains("Warmed up Cold in:", log.ToString());
            // A collection that is already warm is not warmed again.
            Assert.DoesNotContain("Warming up Warm", log.ToString());
        }

        [Fact]
        public void PauseGameStopsTimeAndAudioInSinglePlayerUntilDisabled()
        {
            var manager = NetworkTests.StartHost();
            // An extra connection besides the host's own keeps time running.
            NetworkServer.AddExternalConnection(new NetworkConnection());
            var pause = ComponentScene.Make<PauseGame>();
            Host.Frame();
            Assert.Equal(1f, Time.timeScale);

            // With the host stopped, the next frame pauses time and audio.
            manager.StopHost();
            Host.Frame();
            Assert.Equal(0f, Time.timeScale);
            Assert.True(AudioListener.pause);

            // Disabling the component restores both at once.
            pause.enabled = false;
            Assert.Equal(1f, Time.timeScale);
            Assert.False(AudioListener.pause);
        }
    }
}
