/*
 * Formats TextFormat into a TextMeshPro every frame, filling the placeholders from bound
 * arguments. OnEnable binds each argument to the UiData member whose exposed name matches its
 * PropertyName. Update clears a reused builder, formats with this component as the argument
 * provider, and assigns the result. WriteArgument maps each placeholder name to an index in
 * Arguments.
 */
using System.Linq;
using Rock;
using Rock.Text;
using TMPro;
using UnityEngine;
using static UnityEngine.UnityObjectExtensions;

[ExecuteInEditMode]
public class TestTextDisplay : MonoBehaviour, IArgumentProvider {
    [Tooltip("Text mesh which will display the text.")]
    public TextMeshPro Text;
    [Tooltip("Format of the text displayed.")]
    [TextArea(8, 8)] public string TextFormat = "{0}";
    [Tooltip("Arguments for the format string.")]
    public UiBindingTextArgument[] Arguments;
    /// <summary>
    /// Reused across frames and cleared before each format; 64 is only the starting capacity.
    /// </summary>
    private TextBuilder m_text = new(64);
    
    void OnEnable() {
        var uiData = GetComponentInParent<UiData>();
        if (uiData != null) {
            for (int i = 0; i < Arguments.Length; ++i) {
                UiData.Binding binding = uiData.Bindings.FirstOrDefault(s => s.ExposedName == Arguments[i].PropertyName);
                // A default Binding struct with a null MemberName means no exposed name matched,
                // so that argument stays unbound.
                if (binding.MemberName != null) {
                    var target = new PropertyBindingTarget(uiData.Source.GetType().GetInstanceProperty(binding.MemberName));
                    Arguments[i].Bind(uiData.Source, target);
                }
            }
        }
    }

    protected virtual void Update() {
        m_text.Clear();
        m_text.AppendFormat(TextFormat, this);
        Text.text = m_text.Value;
    }

    void IArgumentProvider.WriteArgument(StringSpan argumentName, TextBuilder output, StringSpan formatString) {
        // The placeholder {1} arrives as the name "1" and selects Arguments[1]; a name that is not
        // an unsigned integer, or an index past the end, writes nothing for that placeholder.
        if (FormatParser.TryParseUInt(argumentName, out uint index) && index < Arguments.Length) {
            Arguments[index].WriteTo(output, formatString);
        }
    }
}
