/*
 * Bumps one shared counter on every scene load, unload and active-scene change; callers keep their
 * own copy, and HasChanged reports and syncs any difference since their last check.
 */
using UnityEngine.Events;
using UnityEngine.SceneManagement;

public static class SceneCounter
{
	public static int SceneIndex;

	public static bool HasChanged(ref int sceneIndex)
	{
		if (sceneIndex != SceneIndex)
		{
			sceneIndex = SceneIndex;
			return true;
		}

		return false;
	}

	static SceneCounter()
	{
		SceneManager.sceneLoaded += (a, b) => { ++SceneIndex; };
		SceneManager.sceneUnloaded += a => { ++SceneIndex; };
		SceneManager.activeSceneChanged += (a, b) => { ++SceneIndex; };
	}
}
