using System;

[Serializable]
public struct ComponentType
{
    /// <summary>
    /// Returns the type this <see cref="ComponentType"/> represents.
    /// </summary>
    public Type Type => FullName != null ? Type.GetType(FullName) : null;
    /// <summary>
    /// The name of the type.
    /// </summary>
    public string FullName;

    /// <summary>
    /// Tries to get the <see cref="Type"/> of this <see cref="ComponentType"/>.
    /// </summary>
    /// <param name="type">Will be assigned the <see cref="Type"/>.</param>
    /// <returns>Returns <see langword="true"/> if <see cref="Type"/> is not <see langword="null"/>.</returns>
    public bool TryGetType(out Type type)
    {
        // The name is resolved again on every access, and Type.GetType yields null for a name it
        // cannot find, so an unknown or stale name makes this return false.
        type = Type;

        return type != null;
    }
}
