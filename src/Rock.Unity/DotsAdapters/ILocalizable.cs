/// <summary>
/// Represents an object that can be localized.
/// </summary>
public interface ILocalizable
{
    /// <summary>
    /// Receives the localization callback.
    /// </summary>
    /// <param name="handler">Used to localize.</param>
    void Localize(LocalizationProcessor handler);
}
