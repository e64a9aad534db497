/*
 * Base for effector assets that play, stop and seek one kind of Unity object through an untyped
 * target. The generic subclass fixes Type to its type parameter, and Validate checks targets
 * against that Type.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

public abstract class PlayableEffector : ScriptableObject
{
    public abstract Type Type { get; }
    public abstract bool IsEnabled(Object target);
    public abstract void Enable(Object target, bool enable);
    public abstract double GetTime(Object target);
    public abstract void SetTime(Object target, double time);
    public virtual string Validate(Object target)
    {
        // Returns an error message on a type mismatch and null when the types are compatible;
        // target must not be null.
        if (!target.GetType().Is(Type))
            return $"'{name}' requires object of type '{Type.Name}'";
        return null;
    }

    protected bool TryCast<T>(Object objTarget, out T target) where T : Object
    {
        if (objTarget.TryCast<Object, T>(out target))
            return true;

        Debug.LogError($"PlayableEffector cannot cast object of type '{objTarget.GetType().Name}' to '{typeof(T).Name}', incompatible Object-Effector pair", objTarget);
        return false;
    }
}

public abstract class PlayableEffector<T> : PlayableEffector where T : Object
{
    public sealed override Type Type => typeof(T);
}
