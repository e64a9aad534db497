/*
 * Extension methods that wrap Animator calls: IK goals, hints and look-at driven by scene
 * transforms, reading and writing controller parameters through one float value, finding clips and
 * bones, and swapping or unwrapping controllers. A null target zeroes the matching IK weights
 * instead of failing.
 */
using System;
using UnityEngine;

public static class AnimatorExtensions
{
	/// <summary>
	/// With no target only the weights are reset, so the last position and rotation stay set but
	/// have no effect.
	/// </summary>
	public static void SetIK(this Animator animator, AvatarIKGoal goal, Transform target, float positionWeight = 1, float rotationWeight = 1)
	{
		if (target != null)
		{
			animator.SetIKPosition(goal, target.position);
			animator.SetIKPositionWeight(goal, positionWeight);
			animator.SetIKRotation(goal, target.rotation);
			animator.SetIKRotationWeight(goal, rotationWeight);
		}
		else
		{
			animator.SetIKPositionWeight(goal, 0);
			animator.SetIKRotationWeight(goal, 0);
		}
	}

	public static void SetIK(this Animator animator, AvatarIKHint hint, Transform target, float weight = 1)
	{
		if (target != null)
		{
			animator.SetIKHintPosition(hint, target.position);
			animator.SetIKHintPositionWeight(hint, weight);
		}
		else
		{
			animator.SetIKHintPositionWeight(hint, 0);
		}
	}

	/// <summary>
	/// The vector's x, y, z and w map to body, head, eyes and clamp weights in that order.
	/// </summary>
	public static void SetLookAtIK(this Animator animator, Transform lookAtTarget, float globalWeight, Vector4 weights)
	{
		SetLookAtIK(animator, lookAtTarget, globalWeight, weights.x, weights.y, weights.z, weights.w);
	}

	public static void SetLookAtIK(this Animator animator, Transform lookAtTarget, float globalWeight, float bodyWeight, float headWeight, float eyesWeight, float clampWeight)
	{
		if (lookAtTarget != null)
		{
			animator.SetLookAtPosition(lookAtTarget.position);
			animator.SetLookAtWeight(globalWeight, bodyWeight, headWeight, eyesWeight, clampWeight);
		}
		else
		{
			animator.SetLookAtWeight(0);
		}
	}

	/// <summary>
	/// Linear scan that returns the first index whose name matches exactly, or -1 when none does or
	/// the array is empty.
	/// </summary>
	public static int GetParameterIndex(this AnimatorControllerParameter[] parameters, string name)
	{
		for (int i = 0; i < parameters.Length; i++)
		{
			AnimatorControllerParameter parameter = parameters[i];
			if (parameter.name == name)
			{
				return i;
			}
		}

		return -1;
	}

	public static int GetParameterIndex(this AnimatorControllerParameter[] parameters, int nameHash)
	{
		for (int i = 0; i < parameters.Length; i++)
		{
			AnimatorControllerParameter parameter = parameters[i];
			if (parameter.nameHash == nameHash)
			{
				return i;
			}
		}

		return -1;
	}

	/// <summary>
	/// Each index i is cast to HumanBodyBones, so the default count covers every enum value below
	/// LastBone. Bones the avatar does not map come back as null entries.
	/// </summary>
	public static Transform[] GetHumanBones(this Animator animator, int boneCount = (int)HumanBodyBones.LastBone)
	{
		Transform[] bones = new Transform[boneCount];
		for (int i = 0; i < boneCount; i++)
		{
			bones[i] = animator.GetBoneTransform((HumanBodyBones)i);
		}

		return bones;
	}

	/// <summary>
	/// Folds every parameter type into a float: bools and triggers give 1 or 0, and ints convert
	/// exactly. Unknown types log an error and return 0.
	/// </summary>
	public static float GetParameterValue(this Animator animator, int nameHash, AnimatorControllerParameterType type)
	{
		switch (type)
		{
		case AnimatorControllerParameterType.Float:
			return animator.GetFloat(nameHash);
		case AnimatorControllerParameterType.Int:
			return animator.GetInteger(nameHash);
		case AnimatorControllerParameterType.Bool:
		case AnimatorControllerParameterType.Trigger:
			return animator.GetBool(nameHash) ? 1 : 0;
		default:
			Debug.LogError($"Invalid AnimatorControllerParameterType {type}");
			return 0;
		}
	}

	public static void SetParameterValue(this Animator animator, int nameHash, AnimatorControllerParameterType type, float value)
	{
		switch (type)
		{
		case AnimatorControllerParameterType.Float:
			animator.SetFloat(nameHash, value);
			break;
		case AnimatorControllerParameterType.Int:
			// Rounded to the nearest int, so 3.6 becomes 4. Mathf.RoundToInt sends halves to the
			// even neighbour, so 2.5 becomes 2.
			animator.SetInteger(nameHash, Mathf.RoundToInt(value));
			break;
		case AnimatorControllerParameterType.Bool:
			animator.SetBool(nameHash, value != 0);
			break;
		case AnimatorControllerParameterType.Trigger:
			// Any nonzero value fires the trigger and zero resets it, through the bool SetTrigger
			// overload below.
			animator.SetTrigger(nameHash, value != 0);
			break;
		default:
			Debug.LogError($"Invalid AnimatorControllerParameterType {type}");
			break;
		}
	}

	public static AnimationClip GetClip(this Animator animator) => GetClip(animator, 0);

	public static AnimationClip GetClip(this Animator animator, int index)
	{
		// A null or destroyed animator, or one with no controller, yields null.
		return animator ? animator.runtimeAnimatorController?.animationClips.At(index) : null;
	}

	public static AnimationClip GetClip(this Animator animator, string name)
	{
		if (animator != null && animator.runtimeAnimatorController != null)
		{
			foreach (AnimationClip clip in animator.runtimeAnimatorController.animationClips)
			{
				if (clip.name.Equals(name, StringComparison.OrdinalIgnoreCase))
				{
					return clip;
				}
			}
		}

		return null;
	}

	public static bool TryGetBoneTransform(this Animator animator, HumanBodyBones bone, out Transform boneTransform)
	{
		boneTransform = animator.GetBoneTransform(bone);
		return boneTransform != null;
	}

	/// <summary>
	/// Returns true only when the controller actually changed; assigning the same controller does
	/// nothing.
	/// </summary>
	public static bool SwitchController(this Animator animator, RuntimeAnimatorController newController, bool writeDefaultValues = false)
	{
		if (animator.runtimeAnimatorController != newController)
		{
			// Defaults are written while the old controller is still assigned.
			if (writeDefaultValues)
				animator.WriteDefaultValues();
			animator.runtimeAnimatorController = newController;
			return true;
		}

		return false;
	}

	public static void SetTrigger(this Animator animator, int nameHash, bool value)
	{
		if (value)
			animator.SetTrigger(nameHash);
		else
			animator.ResetTrigger(nameHash);
	}

	public static HumanBodyBones ParseHumanBone(string humanBoneName)
	{
		// Spaces are stripped, so a name like "Left Upper Leg" parses as LeftUpperLeg. An unknown
		// name logs an error and returns LastBone.
		if (!Enum.TryParse(humanBoneName.Replace(" ", ""), out HumanBodyBones result))
		{
			Debug.LogError("Unknown human bone: " + humanBoneName);
			result = HumanBodyBones.LastBone;
		}

		return result;
	}

	public static RuntimeAnimatorController GetBaseController(this RuntimeAnimatorController controller)
	{
		// Unwraps nested override controllers until it reaches a non-override controller or null.
		while (controller is AnimatorOverrideController overrideController)
		{
			controller = overrideController.runtimeAnimatorController;
		}

		return controller;
	}
}
