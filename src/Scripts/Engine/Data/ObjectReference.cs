/*
 * Refers either to a scene object by GUID or to a numbered object, and IdString is the text form
 * "GUID, name" or "#id, name". Parse reads that form back.
 */
using System;
using UnityEngine;
using Rock;
using UObject = UnityEngine.Object;

public struct ObjectReference
{
	public readonly GUID SceneObjectId;
	public readonly int ReferenceId;

	public readonly string IdString;

	/// <summary>
	/// A default struct has a null IdString, so it counts as null.
	/// </summary>
	public bool IsNull => string.IsNullOrEmpty(IdString);

	private ObjectReference(GUID sceneObjectId, int referenceId, string idString)
	{
		SceneObjectId = sceneObjectId;
		ReferenceId = referenceId;
		IdString = idString;
	}

	public static ObjectReference SceneReference(SceneObjectIdentifier id)
	{
		return new ObjectReference(id.Id, 0, id.Id + ", " + id.gameObject.name);
	}

	public static ObjectReference Reference(int referenceId, string objectName)
	{
		return new ObjectReference(default(GUID), referenceId, '#' + referenceId.ToString() + ", " + (objectName ?? string.Empty));
	}

	public static ObjectReference Parse(string value)
	{
		if (string.IsNullOrEmpty(value))
			return default;
		
		if (value[0] == '#')
		{
			// The number is read from index 1, after '#', and the whole string is kept as
			// IdString.
			return new ObjectReference(default(GUID), value.FastParseInt(1), value);
		}
		
		return new ObjectReference(GUID.Parse(value), 0, value);
	}

	public override string ToString() => IdString;
}
