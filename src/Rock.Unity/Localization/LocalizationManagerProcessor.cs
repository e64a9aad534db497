/// <summary>
/// Localizes each string by replacing it with LocalizationManager.GetString(id, text), ignores the
/// comment, and always reports success as a string-updating processor.
/// </summary>
internal class LocalizationManagerProcessor : LocalizationProcessor
{
	public static readonly LocalizationManagerProcessor Instance = new LocalizationManagerProcessor();


	public LocalizationManagerProcessor() : base(true)
	{
	}

	public override bool Process(string id, string text, string comment, ref string localizedText)
	{
		localizedText = LocalizationManager.GetString(id, text);
		return true;
	}
}
