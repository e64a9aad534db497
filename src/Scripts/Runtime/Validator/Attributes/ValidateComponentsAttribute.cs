/*
 * Checks that a component field holds exactly the components of its type found on the owning
 * GameObject, and on its children when Children is set. Matches are gathered into a shared scratch
 * list, then either written back as the fix or compared with the field: an array must match in
 * count and order, and a single reference must equal the only match. The static generic overload
 * does the same for an array passed by ref after filtering, and ValidateChildComponentsAttribute
 * only turns on Children.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using Object = UnityEngine.Object;

public class ValidateChildComponentsAttribute : ValidateComponentsAttribute {
    public ValidateChildComponentsAttribute() {
        Children = true;
    }
}

[AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
public class ValidateComponentsAttribute : ValidationAttribute {
    /// <summary>
    /// Shared by every call; each use wraps it in a Temporary() scope that lasts to the end of the
    /// method.
    /// </summary>
    private static List<Component> m_tmpList = new List<Component>(32);

    public string Message;
    /// <summary>
    /// Should search in children too?
    /// </summary>
    public bool Children;
    
    public override ValidationErrors Validate(ValidationAttributeContext context, object value) {
        // Only a Component owner has a GameObject to search, so any other context gets an error.
        if (!context.ValidatorContext.Context.TryCast(out Component component)) {
            return GetType().Name + " can be used only in context of Component";
        }
        // The cast relies on the attribute being placed on fields only.
        var field = (System.Reflection.FieldInfo) context.Member;
        var fieldType = field.FieldType;
        var isArray = fieldType.IsArray;
        // For a Collider[] field the search type is Collider; otherwise it is the field type
        // itself.
        var componentType = isArray ? field.FieldType.GetElementType() : fieldType;
        
        using var tmp = m_tmpList.Temporary();
        component.gameObject.GetComponentsInternal(componentType, false, Children, true, false, m_tmpList);

        if (context.ApplyFix) {
            // The fix writes every match to an array field, or the first match to a single field.
            context.WriteFixValue(isArray ? (object)m_tmpList.ToArray(componentType) : m_tmpList.At(0));
            return ValidationErrors.None;
        }
        
        if (isArray) {
            var name = Children ? "GameObject and it's children" : "GameObject";
            // The generated message is used only when Message is empty.
            return ValidateArray(string.IsNullOrEmpty(Message) ? Utils.NicifyName(field.Name) + " must contain all " + componentType.Name + " components from " + name + " (ordered, no extra elements)" : Message, value, m_tmpList);
        }
        else {
            var name = Children ? "GameObject and it's children" : "GameObject";
            var msg = string.IsNullOrEmpty(Message) ? Utils.NicifyName(field.Name) + " must contain first and only " + componentType.Name + " component from " + name : Message;
            return ValidateReference(msg, value, m_tmpList);
        }
    }
    
    public static ValidationErrors Validate<TOwner, TComponent>(TOwner owner, ref TComponent[] components, bool includeChildren, Func<TOwner, Component, bool> filter, string message = "") where TOwner : Component where TComponent : Component {
        using var tmp = m_tmpList.Temporary();
        owner.gameObject.GetComponentsInternal(typeof(TComponent), false, includeChildren, true, false, m_tmpList);
        // filter receives the owner and each found component.
        m_tmpList.KeepAll(owner, filter);

        if (ValidationAttributeContext.Current.ApplyFix) {
            // ToArray(Type) builds an array of the element type, which is why the cast to
            // TComponent[] works.
            components = (TComponent[])m_tmpList.ToArray(typeof(TComponent));
            return ValidationErrors.None;
        }
        else {
            return ValidateArray(message, components, m_tmpList);
        }
    }

    private static ValidationErrors ValidateArray(string message, object value, List<Component> presentComponents) {
        // A null array fails, and so does any count or order that differs from the found
        // components; every failure reports a fix as available.
        var arr = (Component[]) value;
        if (arr == null || arr.Length != presentComponents.Count || 
            !arr.EqualsEnumerator(presentComponents.GetEnumerator())) {
            return ValidationErrors.Create(message, true);
        }
        return ValidationErrors.None;
    }
    private ValidationErrors ValidateReference(string message, object value, List<Component> presentComponents) {
        var component = (Component) value;
        // Zero or several matches fail even when the field holds one of them.
        if (presentComponents.Count != 1 || component != presentComponents[0]) {
            return ValidationErrors.Create(message, true);
        }
        else {
            return ValidationErrors.None;
        }
    }
}
