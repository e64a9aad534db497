/*
 * Two static maps from GUID to SceneObjectIdentifier. SceneObjectRuntimeIds rebuilds its map from
 * every loaded scene on each sceneLoaded and drops destroyed entries on sceneUnloaded.
 * SceneObjectTable is filled through Register and Unregister. It hands out fresh GUIDs for zero or
 * clashing ids, and on each Register it checks two queued GUIDs in round-robin order, removing
 * entries whose objects were destroyed.
 */
using Rock;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class SceneObjectRuntimeIds
{
	private static List<GameObject> m_tmpObjects = new List<GameObject>(128);
	private static List<SceneObjectIdentifier> m_tmpChildren = new List<SceneObjectIdentifier>(128);
	private static List<GUID> m_tmpRemove = new List<GUID>(128);

	private static Dictionary<GUID, SceneObjectIdentifier> m_lookup = new Dictionary<GUID, SceneObjectIdentifier>(256);

	public static DictionaryReader<GUID, SceneObjectIdentifier> Lookup => m_lookup;

	[RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
	private static void Init()
	{
		SceneManager.sceneLoaded += (scene, mode) => { Refresh(); };
		SceneManager.sceneUnloaded += (scene) => { CleanUp(); };
	}

	public static SceneObjectIdentifier Get(GUID guid)
	{
		return m_lookup.GetValueOrDefault(guid);
	}

	private static void CleanUp()
	{
		using (m_tmpRemove.Temporary())
		{
			// Keys are gathered first because a Dictionary can't be changed while it is
			// enumerated; the null test is also true for destroyed Unity objects.
			foreach (var item in m_lookup)
			{
				if (item.Value == null)
					m_tmpRemove.Add(item.Key);
			}

			foreach (var guid in m_tmpRemove)
			{
				m_lookup.Remove(guid);
			}
		}
	}

	private static void Refresh()
	{
		m_lookup.Clear();

		var count = SceneManager.sceneCount;
		for (int i = 0; i < count; ++i)
		{
			var scene = SceneManager.GetSceneAt(i);
			if (scene.isLoaded == false)
				continue;

			scene.GetRootGameObjects(m_tmpObjects);
			foreach (var root in m_tmpObjects)
			{
				// Inactive objects are included; if two identifiers share an Id, the one found
				// later wins.
				root.GetComponentsInChildren<SceneObjectIdentifier>(true, m_tmpChildren);
				foreach (var id in m_tmpChildren)
					m_lookup[id.Id] = id;
			}
		}
	}
}

public static class SceneObjectTable
{
	private static Dictionary<GUID, SceneObjectIdentifier> m_lookup = new Dictionary<GUID, SceneObjectIdentifier>(128);
	private static Queue<GUID> m_queue = new Queue<GUID>(128);

	public static DictionaryReader<GUID, SceneObjectIdentifier> DebugLookup => m_lookup;
	public static ArrayReader<SceneObjectIdentifier> DebugPending => EmptyArray<SceneObjectIdentifier>.Value;

	internal static bool Register(SceneObjectIdentifier id, ref GUID guid)
	{
		// Each call takes the oldest queued GUID and requeues it if its object is alive, or drops
		// it from the map if the object was destroyed, so cleanup advances two entries per
		// registration.
		CheckQueueItem();
		CheckQueueItem();

		// Returns true whenever guid was replaced: a zero GUID, or one held by another live
		// object, gets a fresh one, while a GUID held by a destroyed object is taken over as is.
		if (guid.IsZero)
		{
			guid = GUID.Create();
			m_lookup.Add(guid, id);
			m_queue.Enqueue(guid);
			return true;
		}
		else if (m_lookup.TryGetValue(guid, out var existing) == false)
		{
			m_lookup.Add(guid, id);
			m_queue.Enqueue(guid);
			return false;
		}
		else if (existing == null)
		{
			m_lookup[guid] = id;
			return false;
		}
		else if (existing != id)
		{
			guid = GUID.Create();
			m_lookup.Add(guid, id);
			m_queue.Enqueue(guid);
			return true;
		}

		return false;
	}

	internal static void Unregister(SceneObjectIdentifier id, ref GUID guid)
	{
		// Removes the entry only if it maps to this object, so a GUID now owned by another object
		// stays.
		if (m_lookup.TryGetValue(guid, out var existing) && existing == id)
			m_lookup.Remove(guid);

		guid = default;
	}

	private static void CheckQueueItem()
	{
		if (m_queue.Count > 0)
		{
			var key = m_queue.Dequeue();
			if (m_lookup.TryGetValue(key, out var obj))
			{
				if (obj != null)
				{
					m_queue.Enqueue(key);
				}
				else
				{
					m_lookup.Remove(key);
				}
			}
		}
	}

	[System.Diagnostics.Conditional("SCENE_OBJECT_TABLE_LOGGING")]
	private static void Log(string msg, SceneObjectIdentifier id, GUID guid)
	{
		if (id != null)
			Debug.LogFormat(id.gameObject, "{0} {1}: {2}", msg, guid, id.gameObject.name);
		else
			Debug.LogFormat("{0} {1}", msg, guid);
	}
}
