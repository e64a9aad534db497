/*
 * Exercise Rock.Unity components that act when enabled and undo it when disabled, plus a few that
 * move their transform every frame. Each test calls Host.Reset, then builds its component with
 * ComponentScene.Make, passing serialized field names paired with values. The effect of enabling
 * is checked as soon as Make returns, and setting enabled to false then checks the opposite branch
 * on the same objects. Time-driven components are advanced with Host.Frame or Host.Frames, whose
 * trailing argument is the frame's delta time in seconds.
 */
using Rock.Unity;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Rendering;
using Xunit;

namespace Rock.Tests
{
    public class TriggerComponentTests
    {
        [Fact]
        public void TriggerRaisesItsEventsOnEnableAndDisable()
        {
            Host.Reset();
            string log = "";
            var events = new BoolEvent();
            events.AddListener(b => log += b + ";");
            var enable = new UnityEvent();
            enable.AddListener(() => log += "on;");
            var disable = new UnityEvent();
            disable.AddListener(() => log += "off;");

            // Make enables the trigger, which raises the bool event with true before EnableEvent;
            // disabling raises false before DisableEvent, so the log's order pins both the pairing
            // and the sequence.
            var trigger = ComponentScene.Make<Trigger>("Event", events, "EnableEvent", enable, "DisableEvent", disable);
            trigger.enabled = false;

            Assert.Equal("True;on;False;off;", log);
        }

        [Fact]
        public void ObjectTriggerAndObjectListSwitchBothListsEachWay()
        {
            Host.Reset();
            var child = new GameObject("Child");
            var collider = ComponentScene.Add<Collider>("Collider");
            var renderer = ComponentScene.Add<MeshRenderer>("Renderer");
            var particles = ComponentScene.Add<ParticleSystem>("Particles");
            var on = new Object[] { child, collider };
            var off = new Object[] { renderer, particles };
            // Both enabled-list entries start off, so the assertions after Make can only pass if
            // enabling turned them on.
            child.SetActive(false);
            collider.enabled = false;

            var trigger = ComponentScene.Make<ObjectTrigger>("m_enabledObjects", on, "m_disabledObjects", off);
            Assert.True(child.activeSelf && collider.enabled);
            // For a ParticleSystem the switch is its emission module rather than a component flag.
            Assert.False(renderer.enabled || particles.emission.enabled);

            // Disabling swaps the roles: the enabled list is switched off and the disabled list
            // on.
            trigger.enabled = false;
            Assert.False(child.activeSelf || collider.enabled);
            Assert.True(renderer.enabled && particles.emission.enabled);

            // ObjectList applies the same switch without a component, and Enable(true) brings back
            // the state Make produced.
            var list = new ObjectList(on, off);
            list.Enable(true);
            Assert.True(child.activeSelf && collider.enabled);
            Assert.False(renderer.enabled || particles.emission.enabled);
        }

        [Fact]
        public void CastShadowsTriggerSetsEachRenderersMode()
        {
            Host.Reset();
            var renderer = ComponentScene.Add<MeshRenderer>("Renderer");

            // Both modes differ from Unity's default of On, so each assertion can only pass
            // through its own branch.
            var trigger = ComponentScene.Make<CastShadowsTrigger>("m_renderers", new Renderer[] { renderer },
                "m_enabledMode", ShadowCastingMode.TwoSided, "m_disabledMode", ShadowCastingMode.ShadowsOnly);
            Assert.Equal(ShadowCastingMode.TwoSided, renderer.shadowCastingMode);

            trigger.enabled = false;
            Assert.Equal(ShadowCastingMode.ShadowsOnly, renderer.shadowCastingMode);
        }

        [Fact]
        public void ActivationTransformMovesToTargetAndRestoresLocalPose()
        {
            Host.Reset();
            var parent = new GameObject("Parent").transform;
            parent.position = new Vector3(0, 1, 0);
            var moved = new GameObject("Moved").transform;
            moved.SetParent(parent, false);
            moved.localPosition = new Vector3(1, 0, 0);
            var target = new GameObject("Target").transform;
            target.SetPositionAndRotation(new Vector3(5, 5, 5), Quaternion.Euler(0, 90, 0));

            // Enabling copies the target's world position and rotation onto moved; disabling puts
            // back the local pose it had under the raised parent, (1, 0, 0) with no rotation.
            var activation = ComponentScene.Make<ActivationTransform>("m_object", moved, "m_target", target);
            Assert.Equal(target.position, moved.position);
            Assert.True(Quaternion.Angle(target.rotation, moved.rotation) < 0.01f);

            activation.enabled = false;
            Assert.Equal(new Vector3(1, 0, 0), moved.localPosition);
            Assert.True(Quaternion.Angle(Quaternion.identity, moved.localRotation) < 0.01f);
        }

        [Fact]
        public void ParticleSystemPlayerPlaysOnEnableAndStopsOnDisable()
        {
            Host.Reset();
            var systems = new[] { ComponentScene.Add<ParticleSystem>("A"), ComponentScene.Add<ParticleSystem>("B") };

            var player = ComponentScene.Make<ParticleSystemPlayer>("m_particleSystems", systems);
            Assert.True(systems[0].isPlaying && systems[1].isPlaying);

            player.enabled = false;
            Assert.False(systems[0].isPlaying || systems[1].isPlaying);
        }

        [Fact]
        public void StoppedSystemWithCallbackDeactivatesTheTarget()
        {
            Host.Reset();
            var target = new GameObject("Target");
            var stopper = ComponentScene.Make<ParticleSystemDisableOnStop>("m_target", target);
            var system = stopper.gameObject.AddComponent<ParticleSystem>();

            // Unity sends OnParticleSystemStopped to scripts on the system's own GameObject only
            // when stopAction is Callback, so this first Play/Stop, with the default stop action,
            // leaves the target active.
            system.Play();
            system.Stop();
            Assert.True(target.activeSelf);

            var main = system.main;
            main.stopAction = ParticleSystemStopAction.Callback;
            system.Play();
            system.Stop();
            Assert.False(target.activeSelf);
        }

        [Fact]
        public void ParticleTriggerWritesFilteredCollidersIntoSlotsAndClearsThem()
        {
            Host.Reset();
            var system = ComponentScene.Add<ParticleSystem>("Particles");
            var trigger = ComponentScene.Make<ParticleSystemTrigger>("ParticleSystems", new[] { system }, "TriggerStartIndex", 2);
            var a = ComponentScene.Add<Collider>("A");
            var b = ComponentScene.Add<Collider>("B");
            var solid = ComponentScene.Add<Collider>("Solid");
            var masked = ComponentScene.Add<Collider>("Masked");
            // Solid stays a non-trigger collider and masked sits on layer 3, which ~(1 << 3)
            // excludes, so only a and b should pass the filter.
            a.isTrigger = b.isTrigger = masked.isTrigger = true;
            masked.gameObject.layer = 3;
            trigger.ColliderMask = ~(1 << 3);

            foreach (var collider in new[] { a, solid, b, masked })
            {
                trigger.gameObject.SendMessage("OnTriggerEnter", collider);
            }
            // With TriggerStartIndex 2, accepted colliders fill slots from 2 upward in entry
            // order: a in 2, b in 3.
            Assert.Equal(2, trigger.ActiveTriggers.Count);
            Assert.Same(a, system.trigger.GetCollider(2));
            Assert.Same(b, system.trigger.GetCollider(3));

            // Removing a compacts the slots: b moves down to 2 and slot 3 is emptied; disabling
            // then empties every slot written.
            trigger.gameObject.SendMessage("OnTriggerExit", a);
            Assert.Same(b, system.trigger.GetCollider(2));
            Assert.Null(system.trigger.GetCollider(3));

            trigger.enabled = false;
            Assert.Null(system.trigger.GetCollider(2));
        }

        [Fact]
        public void ShockwavePushesEachBodyInRangeOnceAFrameAfterEnable()
        {
            Host.Reset();
            // Near gets two colliders 0.5 apart, yet the expected speed is that of a single push,
            // so a body is pushed once however many of its colliders are in range.
            var near = ComponentScene.Add<Rigidbody>("Near", new Vector3(3, 0, 0));
            foreach (var offset in new[] { 0f, 0.5f })
            {
                var part = ComponentScene.Add<Collider>("Part", new Vector3(3 + offset, 0, 0));
                part.transform.SetParent(near.transform, true);
                part.bounds = new Bounds(part.transform.position, Vector3.one);
            }
            var far = ComponentScene.Add<Rigidbody>("Far", new Vector3(50, 0, 0));
            far.gameObject.AddComponent<Collider>().bounds = new Bounds(far.transform.position, Vector3.one);

            ComponentScene.Make<PhysicsShockwave>();
            Assert.Equal(Vector3.zero, near.velocity);
            // Nothing moves during Make; the push shows only after frames have run.
            Host.Frames(2);

            // The offset (3, 1, 0) has length √10 ≈ 3.162, so the expected speed is 4 × (1 −
            // 0.3162) ≈ 2.735: a peak of 4 falling linearly to zero at 10 units, which also leaves
            // Far at 50 untouched.
            var fromCentre = new Vector3(3, 1, 0);
            Assert.Equal(4 * (1 - fromCentre.magnitude / 10), near.velocity.magnitude, 3);
            Assert.True(near.velocity.x > 0);
            Assert.Equal(Vector3.zero, far.velocity);
        }

        [Fact]
        public void LocalRotationSpinsAboutItsAxis()
        {
            Host.Reset();
            // Axis 1 acts as y here: 90°/s over two frames of 0.25 s turns 45° about the local y
            // axis.
            var spin = ComponentScene.Make<LocalRotation>("m_angularSpeed", 90f, "m_axis", 1);

            Host.Frames(2, 0.25f);

            Assert.Equal(45f, spin.transform.localEulerAngles.y, 2);
        }

        [Fact]
        public void RotateTowardsTurnsAtMaxSpeedAboutItsAxisUntilFacing()
        {
            Host.Reset();
            var target = new GameObject("Target").transform;
            target.position = new Vector3(10, 0, 0);
            var rotate = ComponentScene.Make<RotateTowardsSingleAxis>("m_target", target);

            // A 12° turn of the up vector in one 0.1 s frame implies a limit of 120°/s.
            Host.Frame(0.1f);
            Assert.Equal(12f, Vector3.Angle(Vector3.up, rotate.transform.rotation * Vector3.up), 1);
            // After 10 s more, up points at the target along +x while forward stays at right
            // angles to x, so the turn happens about forward alone.
            Host.Frames(100, 0.1f);
            Assert.True(Vector3.Angle(Vector3.right, rotate.transform.rotation * Vector3.up) < 1f);
            Assert.Equal(0f, Vector3.Dot(rotate.transform.rotation * Vector3.forward, Vector3.right), 3);

            // The new target lies along the turning axis, and the test expects no rotation at all
            // in that case.
            target.position = new Vector3(0, 0, 10);
            var before = rotate.transform.rotation;
            Host.Frame(0.1f);
            Assert.Equal(before, rotate.transform.rotation);
        }
    }
}
