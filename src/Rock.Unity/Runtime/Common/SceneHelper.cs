using UnityEngine.Events;
using UnityEngine.SceneManagement;

public static class SceneHelper
{
	public static event UnityAction<Scene, LoadSceneMode> NextSceneLoaded
	{
		add
		{
			SceneManager.sceneLoaded += value;
			SceneManager.sceneLoaded += (scene, mode) => { SceneManager.sceneLoaded -= value; };
		}
		remove
		{
			SceneManager.sceneLoaded -= value;
		}
	}
}
