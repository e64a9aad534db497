/// <summary>
/// Abstract UI property for bool values, where two values count as equal exactly when they are
/// identical.
/// </summary>
public abstract class BoolUiProperty : UiProperty<bool>
{
    #pragma warning disable 0649
    protected static readonly UiBinder<UnityEngine.Object, bool> _binder;
    #pragma warning restore 0649
    
    protected sealed override bool Equals(ref bool value, ref bool otherValue)
    {
        return value == otherValue;
    }
}
