using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.Events;

/// <summary>
/// Triggers an event with delay after being enabled
/// </summary>
public class DelayEvent : MonoBehaviour 
{
    /// <summary>
    /// Delay in seconds
    /// </summary>
    [SerializeField, Tooltip("Delay in seconds")]
    private float m_delay;
    /// <summary>
    /// True to wait realtime
    /// </summary>
    [SerializeField, Tooltip("True to wait realtime")]
    private bool m_realtime;
    /// <summary>
    /// Event triggered after delay
    /// </summary>
    [SerializeField]
    private UnityEvent m_onDelay;
    /// <summary>
    /// Event triggered always on disable (if went through before) without delay. Useful to
    /// reset the delay in case it was not yet triggered.
    /// </summary>
    [SerializeField]
    private UnityEvent m_onDisable = null;
    /// <summary>
    /// Per instance counter version, only valid one triggers the delayed event, to avoid triggering
    /// old events on prefab pool reuse.
    /// </summary>
    private long m_version;
    /// <summary>
    /// Schedules delayed event.
    /// </summary>
    private void OnEnable()
    {
        // The version is passed by reference so that, per m_version, only the latest scheduling
        // fires after a pooled reuse.
        this.OnUpdate(m_delay, s => s.m_onDelay.Invoke(), s => ref s.m_version, m_realtime);
    }
    /// <summary>
    /// Always triggers the disable event
    /// </summary>
    private void OnDisable()
    {
        // Runs on every disable, whether or not the delayed event already fired.
        m_onDisable.Invoke();
    }
}
