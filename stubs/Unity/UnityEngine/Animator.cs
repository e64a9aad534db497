// Stand-in for the Unity engine's UnityEngine.Animator: holds the parameters, IK and look-at values that the code sets; maps human bones through its avatar. Nothing is animated.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        private readonly Dictionary<int, float> m_parameters = new Dictionary<int, float>();
        private readonly Vector3[] m_ikPositions = new Vector3[4];
        private readonly Quaternion[] m_ikRotations = new Quaternion[4];
        private readonly float[] m_ikPositionWeights = new float[4];
        private readonly float[] m_ikRotationWeights = new float[4];
        private readonly Vector3[] m_hintPositions = new Vector3[4];
        private readonly float[] m_hintWeights = new float[4];
        private Vector3 m_lookAtPosition;
        private float m_lookAtWeight;
        private Vector4 m_lookAtPartWeights;

        public Avatar avatar { get; set; }

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }

        /// <summary>A stable hash of the name (FNV-1a).</summary>
        public static int StringToHash(string name)
        {
            uint hash = 2166136261;
            foreach (char c in name)
            {
                hash = (hash ^ c) * 16777619;
            }
            return (int)hash;
        }

        public float GetFloat(int id) => m_parameters.GetValueOrDefault(id);
        public void SetFloat(int id, float value) => m_parameters[id] = value;
        public int GetInteger(int id) => (int)m_parameters.GetValueOrDefault(id);
        public void SetInteger(int id, int value) => m_parameters[id] = value;
        public bool GetBool(int id) => m_parameters.GetValueOrDefault(id) != 0f;
        public void SetBool(int id, bool value) => m_parameters[id] = value ? 1f : 0f;
        public void SetTrigger(int id) => m_parameters[id] = 1f;
        public void ResetTrigger(int id) => m_parameters[id] = 0f;

        public Vector3 GetIKPosition(AvatarIKGoal goal) => m_ikPositions[(int)goal];
        public void SetIKPosition(AvatarIKGoal goal, Vector3 goalPosition) => m_ikPositions[(int)goal] = goalPosition;
        public Quaternion GetIKRotation(AvatarIKGoal goal) => m_ikRotations[(int)goal];
        public void SetIKRotation(AvatarIKGoal goal, Quaternion goalRotation) => m_ikRotations[(int)goal] = goalRotation;
        public float GetIKPositionWeight(AvatarIKGoal goal) => m_ikPositionWeights[(int)goal];
        public void SetIKPositionWeight(AvatarIKGoal goal, float value) => m_ikPositionWeights[(int)goal] = value;
        public float GetIKRotationWeight(AvatarIKGoal goal) => m_ikRotationWeights[(int)goal];
        public void SetIKRotationWeight(AvatarIKGoal goal, float value) => m_ikRotationWeights[(int)goal] = value;
        public Vector3 GetIKHintPosition(AvatarIKHint hint) => m_hintPositions[(int)hint];
        public void SetIKHintPosition(AvatarIKHint hint, Vector3 hintPosition) => m_hintPositions[(int)hint] = hintPosition;
        public float GetIKHintPositionWeight(AvatarIKHint hint) => m_hintWeights[(int)hint];
        public void SetIKHintPositionWeight(AvatarIKHint hint, float value) => m_hintWeights[(int)hint] = value;

        public void SetLookAtPosition(Vector3 lookAtPosition) => m_lookAtPosition = lookAtPosition;

        /// <summary>Unity's defaults for the other weights: body 0, head 1, eyes 0, clamp 0.5.</summary>
        public void SetLookAtWeight(float weight) => SetLookAtWeight(weight, 0f, 1f, 0f, 0.5f);

        public void SetLookAtWeight(float weight, float bodyWeight, float headWeight, float eyesWeight, float clampWeight)
        {
            m_lookAtWeight = weight;
            m_lookAtPartWeights = new Vector4(bodyWeight, headWeight, eyesWeight, clampWeight);
        }

        /// <summary>Stand-in only, for tests: the look-at position and weights last set (parts = body, head, eyes, clamp).</summary>
        public Vector3 GetLookAtPosition() => m_lookAtPosition;
        public float GetLookAtWeight() => m_lookAtWeight;
        public Vector4 GetLookAtPartWeights() => m_lookAtPartWeights;

        /// <summary>Writes the default values of the animated properties: the stand-in animates none, so there is nothing to write.</summary>
        public void WriteDefaultValues()
        {
        }

        /// <summary>The transform under the animator named by the avatar's human bone for this bone; null when unmapped.</summary>
        public Transform GetBoneTransform(HumanBodyBones humanBoneId)
        {
            if (avatar == null)
            {
                return null;
            }
            foreach (HumanBone bone in avatar.humanDescription.human)
            {
                if (Enum.TryParse(bone.humanName.Replace(" ", ""), out HumanBodyBones id) && id == humanBoneId)
                {
                    foreach (Transform t in GetComponentsInChildren<Transform>(true))
                    {
                        if (t.name == bone.boneName)
                        {
                            return t;
                        }
                    }
                }
            }
            return null;
        }
    }
}
