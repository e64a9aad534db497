/// <summary>
/// MonoBehaviour base that passes itself to LocalizationManager.Localize in Awake and routes
/// ILocalizable.Localize to the subclass override.
/// </summary>
public abstract class LocalizedBehaviour : UnityEngine.MonoBehaviour, ILocalizable
{
	protected abstract void Localize(LocalizationProcessor handler);


	protected virtual void Awake()
	{
		LocalizationManager.Localize(this);
	}

	void ILocalizable.Localize(LocalizationProcessor handler)
	{
		Localize(handler);
	}
}
