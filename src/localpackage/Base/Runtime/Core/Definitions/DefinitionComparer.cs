using Rock.Unity;
using System.Collections.Generic;
using Rock;

/// <summary>
/// Orders definitions by their asset id. Missing definitions are sorted last.
/// </summary>
public class DefinitionComparer : IComparer<Definition> {
    public static readonly DefinitionComparer Instance = new DefinitionComparer();

    public int Compare(Definition x, Definition y) {
        GUID xId = x != null ? x.AssetId : GUID.MaxValue;
        GUID yId = y != null ? y.AssetId : GUID.MaxValue;
        return xId.CompareTo(yId);
    }
}
