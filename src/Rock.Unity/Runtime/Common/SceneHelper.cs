/*
 * Offers a sceneLoaded subscription that drops itself after the next scene load.
 */
using UnityEngine.Events;
using UnityEngine.SceneManagement;

public static class SceneHelper
{
	public static event UnityAction<Scene, LoadSceneMode> NextSceneLoaded
	{
		add
		{
			SceneManager.sceneLoaded += value;
			UnityAction<Scene, LoadSceneMode> once = null;
			// once starts as null so the lambda can unsubscribe itself along with value.
			once = (scene, mode) => { SceneManager.sceneLoaded -= value; SceneManager.sceneLoaded -= once; };
			SceneManager.sceneLoaded += once;
		}
		remove
		{
			SceneManager.sceneLoaded -= value;
		}
	}
}
