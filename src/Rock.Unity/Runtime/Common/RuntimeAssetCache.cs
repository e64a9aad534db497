/*
 * Keeps one lazily built T per closed type and rebuilds it, logging the time taken, whenever
 * RuntimeAssetDatabase.Version differs from the version it was built for. Outside the editor, each
 * scene load also forces that check once the database has left its initial version.
 */
using System;
using UnityEngine;

public abstract class RuntimeAssetCache<T> where T : class, new()
{
	private static T m_instance;
	private static int m_version;

	static RuntimeAssetCache()
	{
		if (Application.isEditor == false)
		{
			UnityEngine.SceneManagement.SceneManager.sceneLoaded += (scene, mode) =>
			{
				if (RuntimeAssetDatabase.Version != RuntimeAssetDatabase.InitialVersion)
					GC.KeepAlive(Instance);
			};
		}
	}

	public static int Version => m_version;
	public static T Instance
	{
		get
		{
			if (m_version != RuntimeAssetDatabase.Version)
			{
				var time = TimeOffset.Now;
				try
				{
					m_instance = new T();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
					// m_version is left stale on failure, so the next access retries the build.
					throw;
				}

				m_version = RuntimeAssetDatabase.Version;
				UnityEngine.Debug.Log($"Refreshed RuntimeAssetCache<{typeof(T).Name}> in {time.Elapsed.Milliseconds:0.0} ms, version {m_version}");
			}

			return m_instance;
		}
	}

	protected RuntimeAssetCache() { }
}
