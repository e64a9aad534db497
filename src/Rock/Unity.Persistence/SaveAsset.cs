/*
 * Stores save JSON; Data parses it on first access and caches the result.
 */
using Newtonsoft.Json;
using UnityEngine;

public class SaveAsset : ScriptableObject
{
    public string JsonText;

    Data m_deserializeData;
    public Data Data => m_deserializeData ?? (m_deserializeData = JsonText.ReadFromString());
}
