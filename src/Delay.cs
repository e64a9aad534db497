using System;
using UnityEngine;
using UnityEngine.Serialization;
using Rock.Unity;

/// <summary>
/// Delays enabling of a gameobject or component.
/// </summary>
public class Delay : MonoBehaviour 
{
    /// <summary>
    /// GameObject or component which gets enabled with delay
    /// </summary>
    [SerializeField, NotNull, Tooltip("GameObject or component which gets enabled with delay")]
    private UnityEngine.Object m_target;
    /// <summary>
    /// Disables target when disabled (with no delay)
    /// </summary>
    [SerializeField, Tooltip("Disables target when disabled (with no delay)")]
    private bool m_disableTarget = true;
    /// <summary>
    /// Delay in seconds
    /// </summary>
    [SerializeField, Tooltip("Delay in seconds"), FormerlySerializedAs("m_delayMin")]
    private float m_delay;
    /// <summary>
    /// True to wait realtime
    /// </summary>
    [SerializeField, Tooltip("True to wait realtime")]
    private bool m_realtime;
    /// <summary>
    /// Per instance counter version, only valid one triggers the delayed event, to avoid triggering
    /// old events on prefab pool reuse.
    /// </summary>
    private long m_version;
    
    /// <summary>
    /// Schedules delayed enabling of the target.
    /// Target is enabled only when the version is still the same after delay.
    /// </summary>
    private void OnEnable()
    {
        // The version is incremented before scheduling, and the callback receives that value.
        this.OnUpdate(m_delay, (comp, version) => comp.OnDelay(version), ++m_version, m_realtime);
    }
    /// <summary>
    /// Disables target (without delay)
    /// </summary>
    private void OnDisable()
    {
        // Bumping the version cancels a pending enable, so disabling before the delay ends keeps
        // the target off.
        ++m_version;
        if (m_disableTarget)
        {
            m_target.SetActive(false);
        }
    }
    /// <summary>
    /// Delay fired, updates state
    /// </summary>
    /// <param name="version">Passed in version</param>
    private void OnDelay(long version)
    {
        // Callbacks from an earlier enable carry an old version and are ignored.
        if (m_version == version)
        {
            m_target.SetActive(true);
        }
    }
}
