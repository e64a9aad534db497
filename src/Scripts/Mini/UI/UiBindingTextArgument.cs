/*
 * Binds a source member as a text argument: Bind stores the source and builds an output binder
 * with the assigned Formatter, or ValueFormatter.Default when none is set, and WriteTo appends the
 * current value.
 */
using System;
using Rock.Text;
using Newtonsoft.Json;

[Serializable]
public struct UiBindingTextArgument : IUiBinding {
    public string PropertyName;
    public ValueFormatter Formatter;
    private TextOutputBinder m_binder;
    private object m_source;
    
    Type IUiBinding.DataType => typeof(IConvertible);
    
    public void Bind(object source, BindingTarget target) {
        m_source = source;
        m_binder = TextOutputBinder.CreateBinder(target, Formatter ?? ValueFormatter.Default);
    }
    
    public void WriteTo(TextBuilder output, StringSpan formatString) {
        m_binder.Write(m_source, output, formatString);
    }
}
