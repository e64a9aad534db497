// Stand-in for the Unity engine's UnityEngine.LayerMask: only the members that src/ calls; the layer names are the engine's built-in ones.
namespace UnityEngine
{
    [System.Serializable]
    public struct LayerMask
    {
        private static readonly string[] s_layerNames = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };

        [SerializeField]
        private int m_Mask;

        public int value
        {
            get => m_Mask;
            set => m_Mask = value;
        }

        public static implicit operator int(LayerMask mask) => mask.m_Mask;

        public static implicit operator LayerMask(int value) => new LayerMask { m_Mask = value };

        public static string LayerToName(int layer) => layer >= 0 && layer < s_layerNames.Length ? s_layerNames[layer] : "";
    }
}
