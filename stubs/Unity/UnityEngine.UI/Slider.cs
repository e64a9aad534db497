// Stand-in for Unity's uGUI UnityEngine.UI.Slider: a value clamped to [minValue, maxValue], also settable as normalizedValue.
namespace UnityEngine.UI
{
    public class Slider : Selectable
    {
        [SerializeField]
        private float m_MinValue;
        [SerializeField]
        private float m_MaxValue = 1f;
        [SerializeField]
        private float m_Value;

        public float minValue
        {
            // Unlike Unity, setting a bound here does not re-clamp the current value.
            set { m_MinValue = value; }
        }

        public float maxValue
        {
            set { m_MaxValue = value; }
        }

        public float value
        {
            get { return m_Value; }
            set { m_Value = Mathf.Clamp(value, m_MinValue, m_MaxValue); }
        }

        public float normalizedValue
        {
            set { this.value = Mathf.Lerp(m_MinValue, m_MaxValue, value); }
        }
    }
}
