/*
 * Adapts a GameObject to IPersistentSaver so that a fresh PersistentContext can drive saving and
 * loading it. Save builds a DataGameObject tagged with the given id. Load restores the object from
 * the data and returns the id stored in it. The interface methods forward to the GameObject, and
 * LateLoad does nothing.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;
using UnityEngine;
using UObject = UnityEngine.Object;

public struct GameObjectSaver : IPersistentSaver<DataGameObject>
{
	public static DataGameObject Save(GameObject gameObj, string objectId)
	{
		var saver = new GameObjectSaver {GameObject = gameObj, GameObjectId = objectId};
		var data = new DataGameObject();
		var context = new PersistentContext {};
		context.Save(saver, ref data);

		return data;
	}

	/// <summary>
	/// No id is passed in here; the caller gets back the ObjectId that was stored in the save.
	/// </summary>
	public static string Load(GameObject gameObj, DataGameObject save)
	{
		var saver = new GameObjectSaver {GameObject = gameObj};
		var context = new PersistentContext {};
		context.Load(saver, save);

		return save.ObjectId;
	}

	public GameObject GameObject;
	public string GameObjectId;

	void IPersistentSaver<DataGameObject>.Save(ref DataGameObject data) => GameObject.Save(ref data, GameObjectId);
	void IPersistentSaver<DataGameObject>.Load(DataGameObject data)
	{
		GameObject.Load(data);
		GameObjectId = data.ObjectId;
	}

	void IPersistentSaver<DataGameObject>.LateLoad(DataGameObject data) { }
}
