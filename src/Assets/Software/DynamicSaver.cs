using System;

/// <summary>
/// Saver whose load runs the given action; it saves nothing and has no late load.
/// </summary>
public struct DynamicSaver<T> : IPersistentSaver<T>
{
    public Action<T> Action;

    public void Save(ref T data)
    {
    }

    public void Load(T data)
    {
        Action(data);
    }

    public void LateLoad(T data)
    {
    }
}
