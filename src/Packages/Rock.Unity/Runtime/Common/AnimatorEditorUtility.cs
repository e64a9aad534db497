/*
 * Animator editor helpers whose bodies are empty here, so calling any of them has no effect.
 * FindClips always returns a new empty array, whatever object it is given.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class AnimatorEditorUtility
{
	public static void ResampleAnimationWindow()
	{
	}

	public static void ClearControllerAvatar(Animator animator)
	{
	}

	public static AnimationClip[] FindClips(Object obj)
	{
		List<AnimationClip> clips = new List<AnimationClip>();
		return clips.ToArray();
	}

	public static void PreviewClips(Animator animator, params AnimationClip[] clips)
	{
	}

	public static void SetSelection(Animator animator, RuntimeAnimatorController originalController)
	{
	}
}
