/*
 * Each frame, connects a source object to a list of serialized bindings, each pairing a member
 * name on the source with a UiProperty. A binder is resolved the first time a binding is used and
 * kept in the binding. If the source's runtime type changes, every kept binder is dropped and
 * looked up again. Bindings that cannot be resolved get the null binder, with a warning at
 * runtime, and the validation method lists them as errors for the editor.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

public abstract class UiControllerBase : MonoBehaviour
{
    public const string BindingsPropertyName = "m_bindings";

    [SerializeField, Tooltip("Property bindings")]
    private Binding[] m_bindings;

    private Type m_sourceRuntimeType;

    public abstract Object Source { get; }

    protected virtual void Update()
    {
        Bind();
    }

    public void Bind()
    {
        Bind(Source, ref m_sourceRuntimeType, m_bindings);
    }

    protected void Bind(Object source, ref Type sourceType, Binding[] bindings)
    {
        if (source == null)
            return;

        // Compares runtime types, not instances, so a new source of the same type keeps the
        // resolved binders.
        if (sourceType != source.GetType())
        {
            for (int i = 0; i < bindings.Length; i++)
                bindings[i].Binder = null;
            sourceType = source.GetType();
        }

        // Passes each array element by reference, so the binder and OutputVersion written inside
        // Bind stay in the array.
        for (int i = 0; i < bindings.Length; i++)
            Bind(source, ref bindings[i]);
    }

    protected void Bind(Object source, ref Binding binding)
    {
        if (binding.Binder == null)
        {
            // Bindings with no UiProperty get the null binder too, so Binder is non-null
            // afterwards and they are not looked up again on later frames.
            binding.Binder = binding.UiProperty != null
                ? GetBinder(source.GetType(), binding.PropertyName, binding.UiProperty)
                : UiBinderNull.Instance;
        }

        binding.Binder.Bind(source, binding.UiProperty, ref binding.OutputVersion);
    }

    protected virtual UiBinder GetBinder(Type sourceType, string memberName, UiProperty property)
    {
        UiBinder binder = UiBinderCache.GetBinder(sourceType, memberName, property);
        if (binder == null)
        {
            Debug.LogWarningFormat(gameObject, "Cannot bind property {0} to member {1}", property, memberName);
            return UiBinderNull.Instance;
        }

        return binder;
    }

    public virtual Type GetSourceTypeForEditor()
    {
        Object source = Source;
        return source != null ? source.GetType() : null;
    }

    [Validate]
    protected List<string> ValidateBindings()
    {
        // Stays null when there is no source or every binding resolves; the list is allocated only
        // at the first invalid binding.
        List<string> errors = null;

        Type scriptType = GetSourceTypeForEditor();
        if (scriptType != null)
        {
            foreach (var binding in m_bindings)
            {
                if (binding.UiProperty != null
                    && UiBinderCache.GetBinder(scriptType, binding.PropertyName, binding.UiProperty) == null)
                {
                    (errors ?? (errors = new List<string>()))
                        .Add($"UiController invalid binding: {scriptType.Name}.{binding.PropertyName} to {binding.UiProperty.PropertyType.Name}, {binding.UiProperty.GetType()}\r\nPath: {binding.UiProperty.transform.GetPath()}");
                }
            }
        }

        return errors;
    }
}
