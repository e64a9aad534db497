/// <summary>
/// Caches one string from LocalizationManager.GetString and refetches it only when
/// LocalizationManager.Version or TextPreProcessing.Version differs from the last versions seen;
/// the suffix overload looks up id plus idSuffix. Being a struct, each copy keeps its own cache.
/// </summary>
public struct LocalizedLazyString
{
	private string m_localizedString;
	private int    m_localizationVersion;
	private int    m_preprocessingVersion;

	private bool UpdateVersion()
	{
		if(m_localizationVersion != LocalizationManager.Version || m_preprocessingVersion != TextPreProcessing.Version)
		{
			m_localizationVersion  = LocalizationManager.Version;
			m_preprocessingVersion = TextPreProcessing.Version;
			return true;
		}

		return false;
	}

	public string Get(string id, string text)
	{
		if(UpdateVersion())
		{
			m_localizedString = LocalizationManager.GetString(id, text);
		}
		return m_localizedString;
	}

	public string Get(string id, string idSuffix, string text)
	{
		if(UpdateVersion())
		{
			m_localizedString = LocalizationManager.GetString(id + idSuffix, text);
		}
		return m_localizedString;
	}
}
