/*
 * A write-only property with no value type, where invoking it just raises OutputVersion as an
 * event signal.
 */
using System;

[PropertyBinderAction]
[WriteOnlyUiProperty]
public class UiAction : UiProperty
{
    public sealed override Type PropertyType
    {
        get
        {
            return typeof(void);
        }
    }

    public void InvokeAction()
    {
        OutputVersion++;
    }
}
