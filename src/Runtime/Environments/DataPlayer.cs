/// <summary>
/// Saved state of a Player.
/// </summary>
public class DataPlayer : DataComponent
{
    public string Id;
    public string Name;
    public ulong SteamId;
    public bool IsBanned;
}
