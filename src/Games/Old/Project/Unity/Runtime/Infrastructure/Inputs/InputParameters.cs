using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine.InputSystem.Utilities;

// Generic input parameters
//
// InputActionMapReference.bindingGroup reference a binding group (or binding groups separated by semicolon)
// but if we want to export/import a single or multiple control schemes, it is more convenient to just pass the control scheme name
// instead of a full binding group with multiple input devices.
//
// In addition when using composite bindings, we need to apply a binding mask to individual composite parts within the
// same control scheme, this can be done when reconstructing the binding group for the appropriate device during runtime
// or it can be stored explicitly at rebinding.
//
// Another alternative is to support a json readable structure
// Since unity's json reader doesn't support complicated object serialization (like dictionaries or custom value parsers)
// we are going to serialize this to a single string using a dictionary semantic.

/// <summary>
/// Input parameter list, reads and writes namedvalues, i.e.: Timeout(time=15.2,set=2),NoAim,Press(behavior=1)
/// </summary>
public struct InputParameters
{
    /// <summary>
    /// The list is shared by every copy of this struct, so extension methods that take it by value
    /// still change the caller's entries. A default instance has no list, so create instances with
    /// Create or Parse.
    /// </summary>
    readonly List<NameAndParameters> m_parameters;

    public ListReader<NameAndParameters> Parameters => m_parameters;

    InputParameters(List<NameAndParameters> parameters)
    {
        m_parameters = parameters;
    }

    public static InputParameters Create(int defaultCapacity = 0)
    {
        return new InputParameters(new List<NameAndParameters>(defaultCapacity));
    }

    public static InputParameters Parse(string str)
    {
        var parsed = NameAndParameters.ParseMultiple(str);
        // Reuse the parsed list when it already is a List; otherwise copy it once.
        return new InputParameters(parsed as List<NameAndParameters> ?? parsed.ToList());
    }

    /// <summary>
    /// Entries are comma-separated with no leading or trailing comma, e.g.
    /// "Timeout(time=15.2),NoAim". An empty list appends nothing.
    /// </summary>
    public void Serialize(StringBuilder builder)
    {
        int count = m_parameters.Count;
        if (count > 0)
        {
            m_parameters[0].Serialize(builder);
            for (int i = 1; i < count; i++)
            {
                builder.Append(",");
                m_parameters[i].Serialize(builder);
            }
        }
    }

    public void SetParameter(string name, params NamedValue[] fields)
    {
        SetParameter(new NameAndParameters { name = name, parameters = fields });
    }

    /// <summary>
    /// An existing entry with the same name keeps its position and is replaced whole. Its old
    /// fields are dropped, not merged.
    /// </summary>
    public void SetParameter(NameAndParameters parameter)
    {
        if (TryGetParameterIndex(parameter.name, out var index))
        {
            m_parameters[index] = parameter;
        }
        else
        {
            m_parameters.Add(parameter);
        }
    }

    public bool RemoveParameter(string name)
    {
        if (TryGetParameterIndex(name, out var index))
        {
            m_parameters.RemoveAt(index);
            return true;
        }

        return false;
    }

    /// <summary>
    /// Names match ordinally, ignoring case, and the first match wins. The index is -1 when no
    /// entry has the name.
    /// </summary>
    public bool TryGetParameterIndex(string name, out int index)
    {
        for (var i = 0; i < m_parameters.Count; i++)
        {
            if (m_parameters[i].name.Equals(name, StringComparison.OrdinalIgnoreCase))
            {
                index = i;
                return true;
            }
        }

        index = -1;
        return false;
    }

    public bool TryGetParameter(string name, out NameAndParameters parameter)
    {
        if (TryGetParameterIndex(name, out var index))
        {
            parameter = m_parameters[index];
            return true;
        }

        parameter = default;
        return false;
    }
}
