// Stand-in for the Unity engine's UnityEngine.Animations.AnimationHumanStream: writes IK goals and hints into its Animator's IK state (copies write the same stream).
namespace UnityEngine.Animations
{
    public struct AnimationHumanStream
    {
        internal Animator m_animator;

        public void SetGoalPosition(AvatarIKGoal index, Vector3 pos) => m_animator.SetIKPosition(index, pos);

        public void SetGoalRotation(AvatarIKGoal index, Quaternion rot) => m_animator.SetIKRotation(index, rot);

        public void SetGoalWeightPosition(AvatarIKGoal index, float value) => m_animator.SetIKPositionWeight(index, value);

        public void SetGoalWeightRotation(AvatarIKGoal index, float value) => m_animator.SetIKRotationWeight(index, value);

        public void SetHintPosition(AvatarIKHint index, Vector3 pos) => m_animator.SetIKHintPosition(index, pos);

        public void SetHintWeightPosition(AvatarIKHint index, float value) => m_animator.SetIKHintPositionWeight(index, value);
    }
}
