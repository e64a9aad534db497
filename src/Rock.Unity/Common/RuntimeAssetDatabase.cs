/*
 * Keeps a static in-memory registry of Definition assets and ExposedPrefab components, filled
 * through the Add overloads. Each new item enters a dedup set and a GUID-keyed lookup, and
 * definitions also go into a SubclassStore that Get queries by type. The TryGet methods all read
 * that lookup and narrow the result with TryCast. Version rises on every successful add and on
 * Clear, so a caller can spot changes by comparing it to a value it saved.
 */
using Rock;
using Rock.Unity;
using System;
using System.Collections.Generic;
using UnityEngine;

public static class RuntimeAssetDatabase
{
	public const string ExcludedLabel = "Excluded";
	public const int InitialVersion = 1;

	private const int DefaultCapacity = 2048;
	private const int DefaultTypeCapacity = 32;

    /// <summary>
    /// These sets decide whether an Add is new; a duplicate makes Add return false, leaving store,
    /// lookup and version untouched.
    /// </summary>
    private static HashSet<Definition> m_definitions = new HashSet<Definition>();
    private static HashSet<ExposedPrefab> m_prefabs = new HashSet<ExposedPrefab>();
    private static SubclassStore<Definition> m_store = new SubclassStore<Definition>(DefaultCapacity, DefaultTypeCapacity, DefaultTypeCapacity);

    /// <summary>
    /// One table for both kinds of asset, keyed by AssetId; a later item with an id already present
    /// replaces the earlier entry here, while both stay in their sets.
    /// </summary>
    private static Dictionary<GUID, UnityEngine.Object> m_lookup = new Dictionary<GUID, UnityEngine.Object>(DefaultCapacity);

    private static int m_version = InitialVersion;

	public static int Version => m_version;

	public static HashSetReader<ExposedPrefab> Prefabs => m_prefabs;

	public static void Add(UnityEngine.Object[] assets)
	{
		foreach (var asset in assets)
			Add(asset);
	}

	public static void Add(UnityEngine.Object asset)
	{
		// Other objects, and GameObjects without the ExposedPrefab tag or component, are silently
		// skipped.
		if (asset is Definition definition)
			Add(definition);
		else if (asset is GameObject go && go.CompareTag(ExposedPrefab.TagLabel) && go.TryGetComponent<ExposedPrefab>(out var prefab))
			Add(prefab);
	}

	public static void Add(Definition definition)
	{
        if (m_definitions.Add(definition))
        {
			m_store.Add(definition);
			m_lookup[definition.AssetId] = definition;
			++m_version;
        }
    }

    public static void Add(ExposedPrefab prefab)
	{
        if (m_prefabs.Add(prefab))
		{
			m_lookup[prefab.AssetId] = prefab;
			++m_version;
		}
	}

	public static void Clear()
    {
		m_definitions.Clear();
		m_prefabs.Clear();
		m_store.Clear();
		m_lookup.Clear();
		++m_version;
	}

	public static bool IsEnabledInBuild(UnityEngine.Object obj)
	{
		return true;
	}

	public static bool IsEnabledInBuild(GUID guid)
	{
		return true;
	}

	public static void EnableInBuild(GUID guid, bool enable)
	{
	}

	public static ArraySlice<Definition> Get(Type type)
	{
		return m_store.Get(type);
	}

	public static ArraySlice<TDefinition> Get<TDefinition>() where TDefinition : Definition
	{
		// StoreIndex caches T's slot, so the type is resolved only once; the slice is then
		// reinterpreted in place as ArraySlice<TDefinition>, not copied.
		var slice = m_store.Get(StoreIndex<TDefinition>.Index);
		return Unity.Collections.LowLevel.Unsafe.UnsafeUtility.As<ArraySlice<Definition>, ArraySlice<TDefinition>>(ref slice);
	}

	public static bool Contains(Definition definition)
    {
		return Contains(definition.AssetId, definition, definition);
    }

	public static bool Contains(ExposedPrefab prefab)
	{
		return Contains(prefab.AssetId, prefab, prefab.gameObject);
	}

	public static bool ContainsInstance(Definition definition)
	{
		// Unlike Contains, any Definition registered under the same AssetId counts, not only this
		// exact object.
		return TryGetDefinition(definition.AssetId, out Definition _);
	}

	public static bool ContainsInstance(ExposedPrefab prefab)
	{
		return TryGetPrefab(prefab.AssetId, out ExposedPrefab _);
	}

	private static bool Contains(GUID guid, UnityEngine.Object asset, UnityEngine.Object editorAsset)
    {
		// True only if this exact object currently owns the id in the lookup.
		return m_lookup.TryGetValue(guid, out var obj) && obj == asset;
    }


	public static bool TryGetAsset(GUID guid, out UnityEngine.Object asset)
	{
		if (m_lookup.TryGetValue(guid, out asset))
			return true;

		return false;
    }

	public static bool TryGetPrefab(GUID guid, out ExposedPrefab prefab)
	{
		if (TryGetAsset(guid, out var asset) && asset.TryCast(out prefab))
			return true;

		prefab = null;
		return false;
	}

	public static bool TryGetPrefab(GUID guid, out GameObject prefab)
	{
		if (TryGetAsset(guid, out var asset) && asset.TryCast(out ExposedPrefab p))
		{
			prefab = p.gameObject;
			return true;
		}

		prefab = null;
		return false;
	}

	public static bool TryGetPrefab<T>(GUID guid, out T component) where T : Component
	{
		// Fails when the GUID maps to a definition, or when the prefab has no T component.
		if (TryGetAsset(guid, out var asset) && asset.TryCast(out ExposedPrefab p) && p.TryGetComponent(out component))
			return true;

		component = null;
		return false;
	}

	public static bool TryGetDefinition<T>(GUID guid, out T definition) where T : Definition
	{
		if (TryGetAsset(guid, out var asset) && asset.TryCast(out definition))
			return true;

		definition = null;
		return false;
	}

	private static class StoreIndex<T> where T : Definition
	{
		/// <summary>
		/// Initialised on first use of StoreIndex&lt;T&gt;, so the store is asked for T's index
		/// once per type.
		/// </summary>
		public static readonly int Index = m_store.GetOrCreateIndex<T>();
	}
}
