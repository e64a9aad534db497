/// <summary>
/// Out-parameter overload seeds the result with the source text, so a processor that leaves it
/// untouched yields the original; a LocalizedString overload also exists.
/// </summary>
public static class LocalizationProcessorExtensions
{
	public static bool Process(this LocalizationProcessor processor, string id, string text, string comment, out string localizedText)
	{
		localizedText = text;
		return processor.Process(id, text, comment, ref localizedText);
	}

	public static bool Process(this LocalizationProcessor processor, ref LocalizedString str)
	{
		return LocalizedString.Process(ref str, processor);
	}
}
