/*
 * Test component whose inspector button schedules a warning that logs m_queue after m_delay on the
 * chosen queue, in scaled or unscaled time.
 */
using UnityEngine;
using Rock;
using Rock.Unity;
using Rock.Scheduler;

public class SchedulerTestComponent : MonoBehaviour
{
	[SerializeField]
	private float m_delay = 3;
	[SerializeField]
	private SchedulerQueue m_queue;
	[SerializeField]
	private bool m_unscaledTime;

	[Button(ButtonFlags.AlwaysDelayed)]
	private void Test()
	{
		this.Schedule(m_queue, m_delay, s => s.Log($"{m_queue}"), m_unscaledTime);
	}

	private void Log(string message)
	{
		Debug.LogWarning(message);
	}
}
