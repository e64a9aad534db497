/*
 * Extension methods that treat a DataGameObject's Components list and a DataExplicitGameObjects'
 * Objects list as lookup tables searched by linear scan. Components are matched by runtime type
 * and objects by ObjectId string equality; in both cases the first match in list order wins. The
 * Try methods do the scanning, and Get, GetOrAdd and Remove are built on top of them.
 */
using System;
using Newtonsoft.Json;
using UnityEngine;
using Object = UnityEngine.Object;

public static class DataGameObjectExtensions
{
	/// <summary>
	/// Appends without checking for an existing component of the same type, so typed lookups will
	/// keep returning the earlier one.
	/// </summary>
	public static void Add(this DataGameObject dataGameObject, DataComponent component)
	{
		dataGameObject.Components.Add(component);
	}

	/// <summary>
	/// Uses an is-test, so an instance of a subclass also matches a base T; on a miss the index is
	/// -1.
	/// </summary>
	public static bool TryGetComponentIndex<T>(this DataGameObject dataGameObject, out T dataComponent, out int index) where T : DataComponent
	{
		var components = dataGameObject.Components;
		for (int i = 0; i < components.Count; i++)
		if (components[i] is T component)
		{
			dataComponent = component;
			index = i;
			return true;
		}
		
		dataComponent = default(T);
		index = -1;
		return false;
	}
	
	public static bool TryGetComponent<T>(this DataGameObject dataGameObject, out T dataComponent) where T : DataComponent
	{
		return dataGameObject.TryGetComponentIndex(out dataComponent, out var _);
	}
	
	public static T GetComponent<T>(this DataGameObject dataGameObject) where T : DataComponent
	{
		return dataGameObject.TryGetComponent(out T dataComponent) ? dataComponent : null;
	}
	
	/// <summary>
	/// A new T is added only when no component of that type exists, so repeated calls return the
	/// same instance.
	/// </summary>
	public static T GetOrAddComponent<T>(this DataGameObject dataGameObject) where T : DataComponent, new()
	{
		if (!dataGameObject.TryGetComponent(out T dataComponent))
		{
			dataComponent = new T();
			dataGameObject.Components.Add(dataComponent);
		}
		return dataComponent;
	}

	public static bool TryGetIndex(this DataExplicitGameObjects dataExplicitGameObjects, string key, out int index)
	{
		var objects = dataExplicitGameObjects.Objects;
		for (int i = 0; i < objects.Count; i++)
		{
			// Uses string equality, which is ordinal and case-sensitive; if ids repeat, only the
			// first is reachable.
			if (objects[i].ObjectId == key)
			{
				index = i;
				return true;
			}
		}
		
		index = -1;
		return false;
	}
	
	public static bool TryGet(this DataExplicitGameObjects dataExplicitGameObjects, string key, out DataGameObject dataGameObj)
	{
		foreach (var obj in dataExplicitGameObjects.Objects)
		if (obj.ObjectId == key)
		{
			dataGameObj = obj;
			return true;
		}
		
		dataGameObj = null;
		return false;
	}
	
	public static bool Remove(this DataExplicitGameObjects dataExplicitGameObjects, string key, out DataGameObject dataGameObj)
	{
		if (dataExplicitGameObjects.TryGetIndex(key, out var index))
		{
			dataGameObj = dataExplicitGameObjects.Objects[index];
			// RemoveAt shifts later objects down one place, so any index obtained before this call
			// becomes stale.
			dataExplicitGameObjects.Objects.RemoveAt(index);
			return true;
		}
		
		dataGameObj = null;
		return false;
	}

	public static DataGameObject Get(this DataExplicitGameObjects dataExplicitGameObjects, string key)
	{
		return dataExplicitGameObjects.TryGet(key, out var dataGameObj) ? dataGameObj : null;
	}

	public static DataGameObject GetOrAdd(this DataExplicitGameObjects dataExplicitGameObjects, string key)
	{
		if (!dataExplicitGameObjects.TryGet(key, out var dataGameObj))
		{
			// The key is stored as ObjectId so that later lookups with the same key find this
			// object.
			dataGameObj = new DataGameObject {ObjectId = key};
			dataExplicitGameObjects.Objects.Add(dataGameObj);
		}
		
		return dataGameObj;
	}
}
