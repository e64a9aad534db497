using UnityEngine;

/// <summary>
/// Labels engine operations still running for an editor progress display; nothing shows them at runtime.
/// </summary>
public static class BackgroundTaskAsyncHelper
{
	public static void AddBackgroundTask(AsyncOperation operation, string label)
	{
	}
}
