/*
 * Exercises the Animator, avatar and skinned-mesh helper extensions against a small humanoid rig
 * built in code. Child, Hips and Rig build a Hips transform with LeftLeg, RightLeg and Spine
 * children and map exactly those four transforms to human bones through
 * AvatarBuilder.BuildHumanAvatar. Other human bones, such as Head, therefore never resolve. Each
 * test calls Host.Reset first and builds its own objects, so no test depends on another. The tests
 * cover IK and look-at setters, parameter lookup and type coercion, clip and controller lookup,
 * bone mapping, the hips-hierarchy search, BoneDebug's name-based remapping, and IK driven from an
 * AnimationStream.
 */
using UnityEngine;
using UnityEngine.Animations;
using Xunit;

namespace Rock.Tests
{
    public class AnimatorTests
    {
        /// <summary>
        /// Creates a named GameObject and parents it under parent, returning the new transform so
        /// calls can nest to build paths such as root/a/b.
        /// </summary>
        static Transform Child(Transform parent, string name)
        {
            var t = new GameObject(name).transform;
            t.SetParent(parent);
            return t;
        }

        /// <summary>
        /// The child names must match the boneName entries in Rig for the avatar to bind them; the
        /// hips search test also calls this to build decoy hierarchies.
        /// </summary>
        static Transform Hips(Transform parent)
        {
            var hips = Child(parent, "Hips");
            Child(hips, "LeftLeg");
            Child(hips, "RightLeg");
            Child(hips, "Spine");
            return hips;
        }

        /// <summary>
        /// Returns the animator and, through hips, the transform the avatar treats as the Hips
        /// bone, so tests can compare lookups against hips.Find results.
        /// </summary>
        static Animator Rig(out Transform hips)
        {
            var animator = new GameObject("rig").AddComponent<Animator>();
            hips = Hips(animator.transform);
            // Only Hips, both upper legs and Spine are described, so every other HumanBodyBones
            // value must come back unmapped in the tests below.
            animator.avatar = AvatarBuilder.BuildHumanAvatar(animator.gameObject, new HumanDescription
            {
                human = new[]
                {
                    new HumanBone { humanName = "Hips", boneName = "Hips" },
                    new HumanBone { humanName = "Left Upper Leg", boneName = "LeftLeg" },
                    new HumanBone { humanName = "Right Upper Leg", boneName = "RightLeg" },
                    new HumanBone { humanName = "Spine", boneName = "Spine" },
                },
            });
            return animator;
        }

        [Fact]
        public void AnimatorHelpersSetIkAndParametersByType()
        {
            Host.Reset();
            var animator = new GameObject("a").AddComponent<Animator>();
            var target = new GameObject("t").transform;
            target.position = new Vector3(1, 2, 3);
            // The goal is expected to take the target's position and a rotation weight of 0.25,
            // the last argument.
            animator.SetIK(AvatarIKGoal.LeftHand, target, 0.5f, 0.25f);
            Assert.Equal(target.position, animator.GetIKPosition(AvatarIKGoal.LeftHand));
            Assert.Equal(0.25f, animator.GetIKRotationWeight(AvatarIKGoal.LeftHand));
            // With no weights given, the hint is expected to get a position weight of 1.
            animator.SetIK(AvatarIKHint.LeftElbow, target);
            Assert.Equal(1f, animator.GetIKHintPositionWeight(AvatarIKHint.LeftElbow));
            // A null target must zero the weights; summing the goal and hint weights checks both
            // in one assert.
            animator.SetIK(AvatarIKGoal.LeftHand, null);
            animator.SetIK(AvatarIKHint.LeftElbow, null);
            Assert.Equal(0f, animator.GetIKPositionWeight(AvatarIKGoal.LeftHand) + animator.GetIKHintPositionWeight(AvatarIKHint.LeftElbow));
            animator.SetLookAtIK(target, 0.5f, new Vector4(0.1f, 0.2f, 0.3f, 0.4f));
            Assert.Equal(target.position, animator.GetLookAtPosition());
            Assert.Equal((0.5f, new Vector4(0.1f, 0.2f, 0.3f, 0.4f)), (animator.GetLookAtWeight(), animator.GetLookAtPartWeights()));
            // A null look-at target drops the overall weight to 0 even though every weight
            // argument is 1.
            animator.SetLookAtIK(null, 1f, 1f, 1f, 1f, 1f);
            Assert.Equal(0f, animator.GetLookAtWeight());

            // GetParameterIndex accepts a name or its hash and returns the array position, so Jump
            // gives 1 and the absent Fly gives -1.
            var parameters = new[] { new AnimatorControllerParameter { name = "Speed" }, new AnimatorControllerParameter { name = "Jump" } };
            Assert.Equal(1, parameters.GetParameterIndex("Jump"));
            Assert.Equal(1, parameters.GetParameterIndex(Animator.StringToHash("Jump")));
            Assert.Equal(-1, parameters.GetParameterIndex("Fly"));
            int hash = Animator.StringToHash("Count");
            // Int parameters round: 2.6 is stored as 3 and read back as 3f.
            animator.SetParameterValue(hash, AnimatorControllerParameterType.Int, 2.6f);
            Assert.Equal(3f, animator.GetParameterValue(hash, AnimatorControllerParameterType.Int));
            // A trigger set with 1 reads back as 1f; setting it with 0 clears it, which GetBool on
            // the same hash confirms.
            animator.SetParameterValue(hash, AnimatorControllerParameterType.Trigger, 1f);
            Assert.Equal(1f, animator.GetParameterValue(hash, AnimatorControllerParameterType.Trigger));
            animator.SetParameterValue(hash, AnimatorControllerParameterType.Trigger, 0f);
            Assert.False(animator.GetBool(hash));
            animator.SetParameterValue(hash, AnimatorControllerParameterType.Float, 0.5f);
            Assert.Equal(0.5f, animator.GetParameterValue(hash, AnimatorControllerParameterType.Float));
        }

        [Fact]
        public void AnimatorHelpersFindClipsControllersAndBones()
        {
            Host.Reset();
            var animator = Rig(out var hips);
            var walk = new AnimationClip { name = "Walk" };
            var controller = new RuntimeAnimatorController { animationClips = new[] { new AnimationClip(), walk } };
            // Two nested override controllers; GetBaseController must unwrap both levels to reach
            // the plain controller.
            var over = new AnimatorOverrideController { runtimeAnimatorController = new AnimatorOverrideController { runtimeAnimatorController = controller } };
            Assert.Same(controller, over.GetBaseController());
            // With no controller assigned, GetClip finds nothing and returns null.
            Assert.Null(animator.GetClip());
            // SwitchController returns true when it changes the controller and false when the same
            // controller is already set.
            Assert.True(animator.SwitchController(controller, true));
            Assert.False(animator.SwitchController(controller));
            // Lookup by name ignores case ("WALK" finds "Walk"); lookup by index returns the clip
            // at that position and null past the end (index 2 of a two-clip array).
            Assert.Same(walk, animator.GetClip("WALK"));
            Assert.Same(walk, animator.GetClip(1));
            Assert.Null(animator.GetClip(2));

            // ParseHumanBone takes the spaced display name and returns LastBone for names it does
            // not know, such as Tail.
            Assert.Equal(HumanBodyBones.LeftThumbProximal, AnimatorExtensions.ParseHumanBone("Left Thumb Proximal"));
            Assert.Equal(HumanBodyBones.LastBone, AnimatorExtensions.ParseHumanBone("Tail"));
            Assert.True(animator.TryGetBoneTransform(HumanBodyBones.Spine, out var spine));
            Assert.Same(hips.Find("Spine"), spine);
            // Head is not in Rig's description, so TryGetBoneTransform reports failure.
            Assert.False(animator.TryGetBoneTransform(HumanBodyBones.Head, out _));
            // GetHumanBones returns one slot per HumanBodyBones value below LastBone, indexed by
            // the enum, so Hips (0) sits at index 0.
            var bones = animator.GetHumanBones();
            Assert.Equal((int)HumanBodyBones.LastBone, bones.Length);
            Assert.Same(hips, bones[0]);
        }

        [Fact]
        public void SkinnedMeshAppliesMeshBonesAndMaterialsThroughTheHumanoidMapping()
        {
            Host.Reset();
            var animator = Rig(out var hips);
            var spine = hips.Find("Spine");
            var renderer = new GameObject("skin").AddComponent<SkinnedMeshRenderer>();
            // Each transform is mapped to its human bone through the animator; the renderer's own
            // transform is not part of the rig and becomes LastBone.
            var bones = SkinnedMesh.GetBones(animator, new[] { spine, renderer.transform, hips });
            Assert.Equal(new[] { HumanBodyBones.Spine, HumanBodyBones.LastBone, HumanBodyBones.Hips }, bones);

            var mesh = new Mesh();
            var materials = new[] { new Material((Shader)null) };
            // ApplyTo resolves the enums back to transforms through the animator, so the LastBone
            // entry becomes null in renderer.bones; mesh and materials are copied over.
            new SkinnedMeshExtra { Skin = new SkinnedMesh { Mesh = mesh, Bones = bones }, Materials = materials }.ApplyTo(renderer, animator);
            Assert.Same(mesh, renderer.sharedMesh);
            Assert.Equal(new[] { spine, null, hips }, renderer.bones);
            Assert.Equal(materials, renderer.sharedMaterials);
        }

        [Fact]
        public void SetBonesFromAllBonesMapsOutOfRangeToNullAndKeepsEachAssignment()
        {
            Host.Reset();
            var a = new GameObject("a").transform;
            var b = new GameObject("b").transform;
            var first = new GameObject("first").AddComponent<SkinnedMeshRenderer>();
            var second = new GameObject("second").AddComponent<SkinnedMeshRenderer>();
            // Each enum is used as an index into the transform array: LeftUpperLeg is 1 and picks
            // b, while Head is 10, past the two entries, and gives null. The second renderer, Hips
            // 0 and LeftUpperLeg 1, gives b and a, and the first renderer's bones must remain
            // unchanged.
            first.SetBones(new[] { HumanBodyBones.LeftUpperLeg, HumanBodyBones.Head }, new[] { a, b });
            second.SetBones(new[] { HumanBodyBones.Hips, HumanBodyBones.LeftUpperLeg }, new[] { b, a });
            Assert.Equal(new[] { b, null }, first.bones);
            Assert.Equal(new[] { b, a }, second.bones);
        }

        [Fact]
        public void HipsSearchTriesTheRootsThenTheShallowestMatch()
        {
            Host.Reset();
            var animator = Rig(out var hips);
            var avatar = animator.avatar;
            Assert.True(avatar.ValidateHumanoidHierarchy(hips.gameObject));
            // The GameObject overload accepts the real hips, while the Spine transform fails the
            // check.
            Assert.False(avatar.ValidateHumanoidHierarchy(hips.Find("Spine")));

            // Two decoys under root: deep sits at root/a/b/Hips and shallow at root/c/Hips, one
            // level higher.
            var root = new GameObject("root").transform;
            var deep = Hips(Child(Child(root, "a"), "b"));
            var shallow = Hips(Child(root, "c"));
            // Searching from root alone returns the shallower match. When deep is itself listed as
            // a root it is tried first and wins; Spine alone yields false and a null result.
            Assert.True(avatar.TryFindHipsHierarchy(new[] { root }, out var found));
            Assert.Same(shallow, found);
            Assert.True(avatar.TryFindHipsHierarchy(new[] { root, deep }, out found));
            Assert.Same(deep, found);
            Assert.False(avatar.TryFindHipsHierarchy(new[] { hips.Find("Spine") }, out found));
            Assert.Null(found);
        }

        [Fact]
        public void BoneDebugRemapsBonesByNameUnderTheRootBone()
        {
            Host.Reset();
            Rig(out var hips);
            var skin = new GameObject("skin").AddComponent<SkinnedMeshRenderer>();
            skin.rootBone = hips;
            var other = new GameObject("other").AddComponent<SkinnedMeshRenderer>();
            // The source bones are loose objects matched only by name; Tail has no namesake under
            // the skin's root bone, so its slot must become null.
            other.bones = new[] { new GameObject("Spine").transform, new GameObject("Tail").transform, new GameObject("Hips").transform };
            var debug = skin.gameObject.AddComponent<BoneDebug>();
            debug.Skin = skin;

            // Assigning CopyBonesFrom is expected to fill Bones immediately, in the same order as
            // the source bones.
            debug.CopyBonesFrom = other;
            Assert.Equal(new[] { hips.Find("Spine"), null, hips }, debug.Bones);
        }

        [Fact]
        public void BoneDebugTakesTheFirstOfBonesSharingAName()
        {
            Host.Reset();
            Rig(out var hips);
            // A second transform named Spine under LeftLeg; the expected result picks it over
            // hips/Spine, matching a depth-first walk in which LeftLeg's subtree comes before the
            // Spine child.
            var twin = Child(hips.Find("LeftLeg"), "Spine");
            var skin = new GameObject("skin").AddComponent<SkinnedMeshRenderer>();
            skin.rootBone = hips;
            var other = new GameObject("other").AddComponent<SkinnedMeshRenderer>();
            other.bones = new[] { new GameObject("Spine").transform, new GameObject("Hips").transform };
            var debug = skin.gameObject.AddComponent<BoneDebug>();
            debug.Skin = skin;

            debug.CopyBonesFrom = other;
            Assert.Equal(new[] { twin, hips }, debug.Bones);
        }

        [Fact]
        public void AnimationJobIkReadsHandlesAndZeroesWeightsForInvalidOnes()
        {
            Host.Reset();
            var animator = new GameObject("a").AddComponent<Animator>();
            var target = new GameObject("t").transform;
            target.position = new Vector3(0, 1, 0);
            var stream = new AnimationStream();
            // Opening the stream on the animator makes the stream IK calls below land on that
            // animator's IK values.
            animator.OpenAnimationStream(ref stream);

            // The goal uses a scene handle and the hint a stream handle; both must resolve to the
            // target's position, and the goal also takes its rotation, giving 0.75 rotation weight
            // and 0.25 hint weight.
            stream.SetIK(AvatarIKGoal.RightFoot, animator.BindSceneTransform(target), 0.5f, 0.75f);
            stream.SetIK(AvatarIKHint.RightKnee, animator.BindStreamTransform(target), 0.25f);
            Assert.Equal(target.position, animator.GetIKPosition(AvatarIKGoal.RightFoot));
            Assert.Equal(target.rotation, animator.GetIKRotation(AvatarIKGoal.RightFoot));
            Assert.Equal(0.75f, animator.GetIKRotationWeight(AvatarIKGoal.RightFoot));
            Assert.Equal(target.position, animator.GetIKHintPosition(AvatarIKHint.RightKnee));
            Assert.Equal(0.25f, animator.GetIKHintPositionWeight(AvatarIKHint.RightKnee));

            // After the target is destroyed, both kinds of handle are invalid, and the helpers
            // must zero the goal and hint weights.
            Object.DestroyImmediate(target.gameObject);
            stream.SetIK(AvatarIKGoal.RightFoot, animator.BindStreamTransform(target));
            stream.SetIK(AvatarIKHint.RightKnee, animator.BindSceneTransform(target));
            Assert.Equal(0f, animator.GetIKPositionWeight(AvatarIKGoal.RightFoot) + animator.GetIKRotationWeight(AvatarIKGoal.RightFoot));
            Assert.Equal(0f, animator.GetIKHintPositionWeight(AvatarIKHint.RightKnee));
        }
    }
}
