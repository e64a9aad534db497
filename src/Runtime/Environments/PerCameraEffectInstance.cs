/*
 * Shows a set of renderers only while a particular camera renders. Awake records each renderer's
 * original layer, OnCameraPreRender restores those layers and OnCameraPostRender moves the
 * renderers to a hidden layer, so a caller must bracket each render with both calls. A linked
 * behaviour is switched on and off together with this component.
 */
using Rock.Unity;
namespace UnityEngine
{
    public class PerCameraEffectInstance : MonoBehaviour
    {
        [NotNull, SerializeField,
         Tooltip("Behaviour enabled with effect instance. Useful for ObjectTrigger and friends")]
        private Behaviour m_enabled;

        [SerializeField, ValidateChildComponents] private Renderer[] m_renderers = EmptyArray<Renderer>.Value;

        [SerializeField, SingleLayer, Tooltip("Renderers will be assigned this layer to hide them")]
        private int m_invisibleLayer;

        private int[] m_layers;

        private void Awake()
        {
            // Layers are captured only once, here, so a layer assigned to a renderer later is
            // overwritten by the next pre-render call. Until the first post-render call, renderers
            // keep their original layers and stay visible.
            m_layers = new int[m_renderers.Length];
            for (int i = 0; i < m_renderers.Length; i++)
                m_layers[i] = m_renderers[i].gameObject.layer;
        }

        private void OnEnable()
        {
            m_enabled.enabled = true;
        }

        private void OnDisable()
        {
            m_enabled.enabled = false;
        }

        public void OnCameraPreRender(Camera camera)
        {
            SetLayers(true);
        }

        public void OnCameraPostRender(Camera camera)
        {
            SetLayers(false);
        }

        private void SetLayers(bool visible)
        {
            for (int i = 0; i < m_layers.Length; i++)
                m_renderers[i].gameObject.layer = visible ? m_layers[i] : m_invisibleLayer;
        }
    }
}
