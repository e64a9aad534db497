/*
 * A ScriptableObject that holds serialized GUID-to-path entries for streaming assets. After
 * deserialization it rebuilds them into a dictionary, so that GetPath can resolve a GUID through
 * the global config instance. StreamingAssetReference stores only a GUID and resolves it again on
 * every access.
 */
using Rock;
using Rock.Unity;
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class StreamingAssetDatabase : ScriptableObject, ISerializationCallbackReceiver
{
	public const string BasePath = "Assets/StreamingAssets";

	[SerializeField]
	private string m_loadPath = $"{BasePath}/Backgrounds";

	[SerializeField]
	private Element[] m_assets = EmptyArray<Element>.Value;

	/// <summary>
	/// Not serialized; rebuilt in OnAfterDeserialize, where a repeated Guid keeps the last entry's
	/// path.
	/// </summary>
	private Dictionary<GUID, string> m_lookup = new Dictionary<GUID, string>();

	public string LoadPath => m_loadPath;
	public Element[] Assets => m_assets;

	public static string GetPath(GUID guid)
	{
		return GlobalConfig<StreamingAssetDatabase>.Value.m_lookup.GetValueOrDefault(guid);
	}

	void ISerializationCallbackReceiver.OnBeforeSerialize() { }

	void ISerializationCallbackReceiver.OnAfterDeserialize()
	{
		m_lookup.Clear();
		foreach (var entry in m_assets)
			m_lookup[entry.Guid] = entry.Path;
	}

	[Serializable]
	public struct Element
	{
		[ReadOnlyField]
		public GUID Guid;
		public string Path;
	}
}

[Serializable]
public struct StreamingAssetReference
{
	[ReadOnlyField]
	public GUID Guid;
	public string Path => StreamingAssetDatabase.GetPath(Guid);
	public string FullPath
	{
		get
		{
			// An empty GUID, or one with no registered path, yields null rather than a path under
			// streamingAssetsPath.
			if (Guid == GUID.Empty)
				return null;

			var path = Path;
			if (path == null)
				return null;

			return System.IO.Path.Combine(Application.streamingAssetsPath, path);
		}
	}
}
