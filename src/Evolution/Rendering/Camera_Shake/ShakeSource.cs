/*
 * A component that plays a ShakeData from its own transform while enabled. Enabling starts or
 * restarts the runtime with the inspector strength and loop flag, and disabling requests a soft
 * stop, which lets a looping shake fade out. Restart toggles enabled to run both steps. Strength
 * reaches the runtime through both the setter and OnValidate.
 */
using Rock.Unity;
using UnityEngine;
public class ShakeSource : MonoBehaviour
{
    public ShakeData Shake;
    public bool Loop;    
    [SerializeField, Range(0, 5)] private float m_strength = 1.0f;
    private ShakeRuntime m_runtime = new ShakeRuntime();
    public float Strength { get => m_strength; set { m_strength = value;  m_runtime.Strength = value; } }
    [Display(26)] public float Magnitude => m_runtime.Magnitude;
    [Display(32)] public float Roughness => m_runtime.Roughness;
    [Display(38)] public float NormalizedTime => m_runtime.NormalizedTime;

    private void OnValidate()
    {
        m_runtime.Strength = m_strength;
    }
    private void OnEnable()
    {
        m_runtime.Strength = m_strength;
        m_runtime.Start(Shake, transform, Loop);
    }
    private void OnDisable()
    {
        m_runtime.Stop();
    }
    public void Restart()
    {
        enabled = false;
        enabled = true;
    }
}
