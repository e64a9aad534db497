/*
 * Reads and writes a Vector2 as two named fields of one parameter entry, and turns a parameter
 * list into text such as StickDeadzone(min=0.1,max=0.9),NoAim. The string-returning Serialize
 * writes into one static StringBuilder that it clears on every call. Entries are joined by commas
 * and their fields by commas inside parentheses. Values are written with four decimal places.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.InputSystem.Utilities;

public static class InputParametersExtensions
{
    /// <summary>
    /// Shared by every call to Serialize(this InputParameters), so its contents only last until the
    /// next call.
    /// </summary>
    static StringBuilder m_tmpBuilder = new StringBuilder(64);

    public static bool TryGetParameter(this InputParameters parameters, string name, string fieldX, string fieldY, Vector2 defaultValue, out Vector2 value)
    {
        if (parameters.TryGetParameter(name, out var v))
        {
            // Each component falls back on its own: with defaultValue (0.5, 1) and only fieldX=0.2
            // stored, value becomes (0.2, 1).
            value.x = v.GetValueOrDefault(fieldX, defaultValue.x).ToSingle();
            value.y = v.GetValueOrDefault(fieldY, defaultValue.y).ToSingle();
            return true;
        }

        // When the entry is missing, value is zeroed rather than set to defaultValue.
        value = default;
        return false;
    }

    /// <summary>
    /// Returns defaultValue when the entry is missing, but the out value is then (0, 0), as set by
    /// TryGetParameter.
    /// </summary>
    public static Vector2 GetParameterOrDefault(this InputParameters parameters, string name, string fieldX, string fieldY, Vector2 defaultValue, out Vector2 value)
    {
        if (parameters.TryGetParameter(name, fieldX, fieldY, defaultValue, out value))
        {
            return value;
        }

        return defaultValue;
    }

    public static void SetParameter(this InputParameters parameters, string name, string fieldX, string fieldY, Vector2 value)
    {
        var namedValueX = new NamedValue
        {
            name = fieldX,
            value = value.x
        };

        var namedValueY = new NamedValue
        {
            name = fieldY,
            value = value.y
        };

        // InputParameters is a struct that holds a List reference, so this by-value copy still
        // changes the caller's list. An existing entry with the same name (case-insensitive) is
        // replaced whole, so any other fields it had are dropped.
        parameters.SetParameter(name, namedValueX, namedValueY);
    }

    public static string Serialize(this InputParameters parameters)
    {
        m_tmpBuilder.Clear();
        parameters.Serialize(m_tmpBuilder);
        return m_tmpBuilder.ToString();
    }

    public static void Serialize(this NameAndParameters param, StringBuilder result)
    {
        result.Append(param.name);
        // An entry with no fields is written as its bare name, for example NoAim.
        if (param.parameters.Count > 0)
        {
            result.Append("(");
            param.parameters[0].Serialize(result);
            for (var i = 1; i < param.parameters.Count; i++)
            {
                result.Append(",");
                param.parameters[i].Serialize(result);
            }

            result.Append(")");
        }
    }

    public static void Serialize(this NamedValue value, StringBuilder result)
    {
        result.Append(value.name);
        result.Append("=");
        value.value.Serialize(result);
    }

    public static void Serialize(this PrimitiveValue value, StringBuilder result)
    {
        result.ConcatValue(value, new FormatArgs { DecimalPlaces = 4 });
    }
}
