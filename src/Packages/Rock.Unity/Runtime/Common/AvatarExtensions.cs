/*
 * Locates and checks the hips bone of a humanoid hierarchy using the bone names stored in an
 * avatar's human description. A transform counts as the hips when its name equals the mapped hips
 * name and the mapped left leg, right leg and spine names are each found by Transform.Find under
 * it. Bones the avatar leaves unmapped are not required, but the hips must be mapped.
 */
using System.Linq;
using UnityEngine;

public static class AvatarExtensions
{
	public static bool ValidateHumanoidHierarchy(this Avatar avatar, Transform hipsTransform)
	{
		if (TryGetBoneNames(avatar, out string hips, out string leftLeg, out string rightLeg, out string spine))
		{
			return Matches(hipsTransform, hips, leftLeg, rightLeg, spine);
		}

		return false;
	}

	public static bool ValidateHumanoidHierarchy(this Avatar avatar, GameObject hips)
	{
		return ValidateHumanoidHierarchy(avatar, hips.transform);
	}

	public static bool TryFindHipsHierarchy(this Avatar avatar, Transform[] searchRoots, out Transform hipsBone)
	{
		if (TryGetBoneNames(avatar, out string hips, out string leftLeg, out string rightLeg, out string spine))
		{
			// Roots are first tested as the hips themselves, so a direct match wins before any
			// descendant search.
			foreach (Transform rootTransform in searchRoots)
			{
				if (Matches(rootTransform, hips, leftLeg, rightLeg, spine))
				{
					hipsBone = rootTransform;
					return true;
				}
			}

			foreach (Transform root in searchRoots)
			{
				if (TryFindHips(root, hips, leftLeg, rightLeg, spine, out Transform bone))
				{
					hipsBone = bone;
					return true;
				}
			}
		}

		hipsBone = null;
		return false;
	}

	private static bool TryFindHips(
		Transform searchRoot,
		string hips,
		string leftLeg,
		string rightLeg,
		string spine,
		out Transform hipsBone)
	{
		// The root itself is included at depth 0 and inactive children are skipped. The shallowest
		// match is taken, and because OrderBy is stable, equal depths keep hierarchy order.
		hipsBone = searchRoot.GetComponentsInChildren<Transform>()
			.Where(child => Matches(child, hips, leftLeg, rightLeg, spine))
			.OrderBy(s => s.GetDepth(searchRoot.transform))
			.FirstOrDefault();
		return hipsBone != null;
	}

	private static bool Matches(Transform hips, string hipsName, string leftLegName, string rightLegName, string spineName)
	{
		return hips.name == hipsName && HasBone(hips, leftLegName) && HasBone(hips, rightLegName) && HasBone(hips, spineName);
	}

	private static bool HasBone(Transform hips, string boneName)
	{
		return boneName == null || hips.Find(boneName) != null;
	}

	private static bool TryGetBoneNames(Avatar avatar, out string hips, out string leftLeg, out string rightLeg, out string spine)
	{
		hips = GetBoneName(avatar, HumanBodyBones.Hips);
		leftLeg = GetBoneName(avatar, HumanBodyBones.LeftUpperLeg);
		rightLeg = GetBoneName(avatar, HumanBodyBones.RightUpperLeg);
		spine = GetBoneName(avatar, HumanBodyBones.Spine);
		return hips != null;
	}

	public static int GetDepth(this Transform transform, Transform root)
	{
		int depth = 0;
		// Counts parent steps up to root; for example, a grandchild of root gives 2.
		for (; transform != root; transform = transform.parent)
			depth++;
		return depth;
	}

	private static string GetBoneName(Avatar avatar, HumanBodyBones bone)
	{
		foreach (HumanBone humanBone in avatar.humanDescription.human)
		{
			// Human names are parsed with spaces removed. Unknown names become LastBone and never
			// match a real bone.
			if (AnimatorExtensions.ParseHumanBone(humanBone.humanName) == bone)
			{
				return humanBone.boneName;
			}
		}

		return null;
	}
}
