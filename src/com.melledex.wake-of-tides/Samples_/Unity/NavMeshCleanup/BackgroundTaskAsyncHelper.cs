using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Labelled engine operations still running, for a progress display; an operation leaves the list when it completes.
/// </summary>
public static class BackgroundTaskAsyncHelper
{
	static readonly Dictionary<AsyncOperation, string> s_tasks = new Dictionary<AsyncOperation, string>();

	public static void AddBackgroundTask(AsyncOperation operation, string label)
	{
		s_tasks[operation] = label;
		operation.completed += done => s_tasks.Remove(done);
	}
}
