using System;

/// <summary>
/// Getter and setter delegates of a member of <typeparamref name="TObject"/>; each is null when the member lacks it.
/// </summary>
public readonly struct Accessor<TObject, TMember>
{
    public readonly Func<TObject, TMember> Getter;
    public readonly Action<TObject, TMember> Setter;

    public Accessor(Func<TObject, TMember> getter, Action<TObject, TMember> setter)
    {
        Getter = getter;
        Setter = setter;
    }
}
