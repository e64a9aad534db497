/*
 * Holds the text for a UI property in a StringBuilder it owns and copies incoming text into it. It
 * bumps Version and refreshes the display only when the content differs.
 */
using System;
using System.Text;

/// <summary>
///     Write string/StringBuilder text into this property.
///     Derived classes should handle changes by overriding
///     <see cref="UiProperty{StringBuilder}.UpdateDisplay" />
///     .
/// </summary>
[PropertyBinderTextWriter]
public abstract class TextWriterUiProperty : UiProperty<StringBuilder>
{
    public TextWriterUiProperty()
    {
        // Both builders exist from construction, so Bind never appends to null.
        m_value = new StringBuilder();
        m_outputValue = new StringBuilder();
    }

    protected override bool Equals(ref StringBuilder value, ref StringBuilder otherValue)
    {
        return value == null ? otherValue == null : value.Equals(otherValue);
    }

    public bool Bind(string newValue)
    {
        if (!m_value.EqualsString(newValue, true))
        {
            // Copies the text rather than keeping a reference, so callers may reuse their own
            // buffer. UpdateDisplay runs only while the component is active and enabled, but
            // Version still records the change.
            m_value.Clear().Append(newValue);
            Version++;

            if (isActiveAndEnabled)
                UpdateDisplay();
            return true;
        }

        return false;
    }

    public sealed override bool Bind(StringBuilder newValue)
    {
        if (!m_value.Equals(newValue))
        {
            m_value.Clear().AppendStringBuilder(newValue);
            Version++;

            if (isActiveAndEnabled)
                UpdateDisplay();

            return true;
        }

        return false;
    }

    public sealed override void SetOutputValue(StringBuilder value)
    {
        throw new NotSupportedException();
    }
}
