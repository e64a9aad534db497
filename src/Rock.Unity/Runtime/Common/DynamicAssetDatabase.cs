/*
 * Packs a fixed prefix, a loader id, a loader sub-id and an asset id into a GUID by reinterpreting
 * an AssetGuid's bytes as a GUID, and reads them back the same way. LoadDynamicDefinition returns
 * the cached Definition for a GUID. Otherwise it calls the loader registered in Loaders under the
 * GUID's LoaderId and caches any non-null result, so a loader must be added before its GUIDs are
 * loaded.
 */
using Rock;
using Rock.Unity;
using System.Collections.Generic;
using Unity.Collections.LowLevel.Unsafe;
using UnityEngine;

public static class DynamicAssetDatabase
{
	public const uint GuidPrefix = 0xccccffff;
	public const string GuidPrefixString = "ffffcccc";

	public struct AssetGuid
	{
		public uint Prefix;
		public ushort LoaderId;
		public ushort LoaderSubId;
		public ulong AssetId;
	}

	public delegate Definition LoaderDelegate(GUID guid);

	private static Dictionary<GUID, Definition> m_cache = new Dictionary<GUID, Definition>(16);

	private static Dictionary<ushort, LoaderDelegate> m_loaders = new Dictionary<ushort, LoaderDelegate>(4);

	public static DictionaryReader<GUID, Definition> Cache => m_cache;

	public static Dictionary<ushort, LoaderDelegate> Loaders => m_loaders;

	public static GUID CreateDynamicAssetId(ushort loaderId, ushort loaderSubId, ulong assetId)
	{
		var temporaryGuid = new AssetGuid()
		{
			Prefix = GuidPrefix,
			LoaderId = loaderId,
			LoaderSubId = loaderSubId,
			AssetId = assetId,
		};

		return UnsafeUtility.As<AssetGuid, GUID>(ref temporaryGuid);
	}

	/// <summary>
	/// Returns an alias, not a copy: writes through the result change the caller's GUID.
	/// </summary>
	public static ref AssetGuid ToAssetGuid(ref GUID guid)
	{
		return ref UnsafeUtility.As<GUID, AssetGuid>(ref guid);
	}

	public static ref GUID ToGuid(this ref AssetGuid guid)
	{
		return ref UnsafeUtility.As<AssetGuid, GUID>(ref guid);
	}

	public static bool TryGetAssetGuid(GUID guid, out AssetGuid assetGuid)
	{
		// The bytes are copied out even when the prefix differs, so assetGuid is filled but
		// meaningless when this returns false.
		assetGuid = ToAssetGuid(ref guid);
		return assetGuid.Prefix == GuidPrefix;
	}

	public static Definition LoadDynamicDefinition(GUID guid)
	{
		if (DynamicAssetDatabase.Cache.TryGetValue(guid, out var cached))
			return cached;

		ref var assetGuid = ref DynamicAssetDatabase.ToAssetGuid(ref guid);
		if (DynamicAssetDatabase.Loaders.TryGetValue(assetGuid.LoaderId, out var loader) == false)
		{
			Debug.LogError($"Unknown loader id: {assetGuid.LoaderId} when trying to load: {guid}");
			return null;
		}

		var def = loader(guid);
		// Null results aren't cached, so the loader is asked again on the next call.
		if (def != null)
			m_cache[guid] = def;
		return def;
	}
}
