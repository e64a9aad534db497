/// <summary>
/// Base for handlers that take an id, source text and comment and may write localized text;
/// IsUpdatingStrings defaults to false.
/// </summary>
public abstract class LocalizationProcessor
{
	public readonly bool IsUpdatingStrings;


	public LocalizationProcessor() : this(false)
	{
	}

	public LocalizationProcessor(bool isUpdatingStrings)
	{
		IsUpdatingStrings = isUpdatingStrings;
	}

	public abstract bool Process(string id, string text, string comment, ref string localizedText);
}
