/// <summary>Network id of a Definition: 1..n in AssetId order, 0 = null.</summary>
public struct NetworkAssetId
{
    public readonly uint Value;

    public NetworkAssetId(uint value)
    {
        Value = value;
    }
}
