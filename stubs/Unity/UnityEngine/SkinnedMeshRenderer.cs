// Stand-in for the Unity engine's UnityEngine.SkinnedMeshRenderer: holds its mesh, root bone and a copy of the bones array; nothing is skinned.
namespace UnityEngine
{
    public class SkinnedMeshRenderer : Renderer
    {
        private Transform[] m_bones = new Transform[0];

        public Mesh sharedMesh { get; set; }

        public Transform rootBone { get; set; }

        /// <summary>Copied on get and set, as in Unity.</summary>
        public Transform[] bones
        {
            get => (Transform[])m_bones.Clone();
            set => m_bones = (Transform[])value.Clone();
        }
    }
}
