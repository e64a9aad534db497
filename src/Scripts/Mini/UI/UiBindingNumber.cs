/*
 * Binds a number to a member of a source object: Bind stores the source and creates a numeric
 * binder for the target, and Value then reads and writes through that binder.
 */
using System;
using Rock;
using UnityEngine;

[Serializable]
public struct UiBindingNumber : IUiBinding {
    public string PropertyName;
    private NumericValueBinder m_binder;
    private object m_source;
    
    public NumericValue Value {
        get => m_binder.GetValue(m_source);
        set => m_binder.SetValue(m_source, value);
    }
    Type IUiBinding.DataType => typeof(NumericValue);

    public void Bind(object source, BindingTarget target) {
        m_source = source;
        m_binder = NumericValueBinder.CreateBinder(target, null);
    }
}
