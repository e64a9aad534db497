/*
 * Abstract localized ScriptableObject that carries a serialized asset GUID. Its static helpers
 * turn a definition into a "guid, name" string and back through RuntimeAssetDatabase. Create
 * builds an in-memory instance with a chosen GUID, and HasValidAssetId compares the stored GUID
 * with the editor's GUID for the asset.
 */
using UnityEngine;

namespace Rock.Unity
{
    public abstract class Definition : LocalizedScriptableObject
    {
        [SerializeField, ReadOnlyField] GUID m_assetId;
        public GUID AssetId => m_assetId;

        public virtual Sprite GetIcon()
        {
            return null;
        }

        /// <summary>
        /// Passes when the editor yields no GUID, or when that GUID equals m_assetId.
        /// </summary>
        [Validate("Definition has invalid asset id, reimport it")]
        protected bool HasValidAssetId =>
            !EditorUtils.TryGetGUID(this, out var guid) || guid == m_assetId;

        /// <summary>
        /// A definition missing from the database only logs an error, and the string is still
        /// returned, e.g. a definition named Sword gives its GUID text followed by ", Sword".
        /// </summary>
        public static string Serialize(Definition definition)
        {
            if (!RuntimeAssetDatabase.Contains(definition))
            {
                Debug.LogError(
                    $"Definition not found in database: {definition.m_assetId}, {definition.name}",
                    definition);
            }

            return $"{definition.m_assetId.ToString()}, {definition.name}";
        }

        public static Definition Deserialize(string serializedValue)
        {
            if (string.IsNullOrEmpty(serializedValue) || serializedValue.StartsWith("00000000000000000000000000000000"))
                return null;

            // A failed lookup only logs a warning, and whatever TryGetDefinition left in
            // definition is returned.
            if (!RuntimeAssetDatabase.TryGetDefinition<Definition>(GUID.Parse(serializedValue), out var definition))
            {
                Debug.LogWarningFormat("Definition not found in database: {0}", serializedValue);
            }

            return definition;
        }

        public static T Create<T>(GUID guid) where T : Definition
        {
            var item = CreateInstance<T>();
            item.m_assetId = guid;
            return item;
        }

        protected override void Localize(LocalizationProcessor handler)
        {
        }
    }
}
