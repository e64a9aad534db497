/*
 * Applies IK goals and hints to a humanoid animation stream inside animation jobs. The
 * AnimationStream overloads read a target through a scene handle or a stream handle and pass its
 * global position and rotation to the human-stream overloads. They zero the weights when the
 * handle is not valid for that stream, mirroring the Animator versions that take transforms.
 */
using Unity.Collections;
using UnityEngine;
using UnityEngine.Animations;
using Rock;

public static class AnimationJobExtensions
{
	/// <summary>
	/// No validity check here; the target pose and both weights are written as given.
	/// </summary>
	public static void SetIK(this AnimationHumanStream humanStream, AvatarIKGoal goal, QTransform target, float positionWeight = 1, float rotationWeight = 1)
	{
		humanStream.SetGoalPosition(goal, target.Position);
		humanStream.SetGoalWeightPosition(goal, positionWeight);
		humanStream.SetGoalRotation(goal, target.Orientation);
		humanStream.SetGoalWeightRotation(goal, rotationWeight);
	}

	public static void SetIK(this AnimationHumanStream humanStream, AvatarIKHint hint, Vector3 target, float weight = 1)
	{
		humanStream.SetHintPosition(hint, target);
		humanStream.SetHintWeightPosition(hint, weight);
	}

	public static void SetIK(this AnimationStream stream, AvatarIKGoal goal, TransformSceneHandle target, float positionWeight = 1, float rotationWeight = 1)
	{
		AnimationHumanStream humanStream = stream.AsHuman();
		// Left at default and unused when the handle is invalid.
		QTransform tr = default;
		if (target.IsValid(stream))
		{
			// Fills the local QTransform's Position and Orientation fields in place before it is
			// passed on.
			target.GetGlobalTR(stream, out tr.Position, out tr.Orientation);
			humanStream.SetIK(goal, tr, positionWeight, rotationWeight);
		}
		else
		{
			humanStream.SetGoalWeightPosition(goal, 0);
			humanStream.SetGoalWeightRotation(goal, 0);
		}
	}

	public static void SetIK(this AnimationStream stream, AvatarIKHint hint, TransformSceneHandle target, float weight = 1)
	{
		AnimationHumanStream humanStream = stream.AsHuman();
		// Hints carry only a position, so only the position weight is reset when the target is
		// missing.
		if (target.IsValid(stream))
		{
			humanStream.SetIK(hint, target.GetPosition(stream), weight);
		}
		else
		{
			humanStream.SetHintWeightPosition(hint, 0);
		}
	}

	public static void SetIK(this AnimationStream stream, AvatarIKGoal goal, TransformStreamHandle target, float positionWeight = 1, float rotationWeight = 1)
	{
		AnimationHumanStream humanStream = stream.AsHuman();
		QTransform tr = default;
		if (target.IsValid(stream))
		{
			target.GetGlobalTR(stream, out tr.Position, out tr.Orientation);
			humanStream.SetIK(goal, tr, positionWeight, rotationWeight);
		}
		else
		{
			humanStream.SetGoalWeightPosition(goal, 0);
			humanStream.SetGoalWeightRotation(goal, 0);
		}
	}

	public static void SetIK(this AnimationStream stream, AvatarIKHint hint, TransformStreamHandle target, float weight = 1)
	{
		AnimationHumanStream humanStream = stream.AsHuman();
		if (target.IsValid(stream))
		{
			humanStream.SetIK(hint, target.GetPosition(stream), weight);
		}
		else
		{
			humanStream.SetHintWeightPosition(hint, 0);
		}
	}
}
