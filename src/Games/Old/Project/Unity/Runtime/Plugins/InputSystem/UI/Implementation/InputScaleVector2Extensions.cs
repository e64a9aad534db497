/*
 * Reads, writes and removes a two-component scale parameter inside a binding's processor string,
 * parsed through InputParameters. The OverrideScaleVector2 overloads parse the binding's effective
 * processors and rebuild each axis with ApplyScaling. They write the serialized parameters to
 * overrideProcessors only when the scale changed.
 */
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.InputSystem.Utilities;
using UnityEngine.InputSystem.XR;

// Overriding mouse bindings or gamepad bindings settings
public static class InputScaleVector2Extensions
{
    public const string ScaleVector2Name = "ScaleVector2";

    public static bool TryGetScaleVector2(this InputParameters parameters, out Vector2 scale)
    {
        return parameters.TryGetParameter(ScaleVector2Name, "x", "y", Vector2.one, out scale);
    }

    public static void SetScaleVector2(this InputParameters parameters, Vector2 scale)
    {
        parameters.SetParameter(ScaleVector2Name, "x", "y",  scale);
    }

    public static void RemoveScaleVector2(this InputParameters parameters)
    {
        parameters.RemoveParameter(ScaleVector2Name);
    }

    public static Vector2 GetScaleVector2(this InputBinding binding, Vector2 defaultValue = default)
    {
        // Falls back to defaultValue, which is (0,0) unless given, when the scale cannot be read.
        if (InputParameters.Parse(binding.effectiveProcessors).TryGetScaleVector2(out var value))
        {
            return value;
        }

        return defaultValue;
    }

    /// <summary>
    /// Sets the magnitude of both axes to sensitivity, and each axis keeps its current sign.
    /// </summary>
    public static bool OverrideScaleVector2(this ref InputBinding binding, float sensitivity)
    {
        return binding.OverrideScaleVector2(null, null, sensitivity, sensitivity);
    }

    public static bool OverrideScaleVector2(this ref InputBinding binding, bool? invertX, bool? invertY)
    {
        return binding.OverrideScaleVector2(invertX, invertY, null, null);
    }

    public static bool OverrideScaleVector2(this ref InputBinding binding, bool? invertX, bool? invertY, float? sensitivityX, float? sensitivityY)
    {
        var changed = false;
        var parameters = InputParameters.Parse(binding.effectiveProcessors);
        // An absent scale starts from (1,1), so inverting only X yields (-1,1).
        var value = parameters.TryGetScaleVector2(out var v) ? v : Vector2.one;

        var result = new Vector2
        {
            x = ApplyScaling(value.x, invertX, sensitivityX),
            y = ApplyScaling(value.y, invertY, sensitivityY),
        };

        // Skips the override write when nothing changed, and the return value tells the caller
        // whether a write happened.
        if (result != value)
        {
            changed = true;
            parameters.SetScaleVector2(result);
            // we can override because we know effective processors are always present
            binding.overrideProcessors = parameters.Serialize();
        }

        return changed;
    }

    public static float ApplyScaling(float value, bool? invert, float? absoluteValue)
    {
        // ?? binds tighter than ?:, so the sign comes from invert when given and otherwise from
        // value's sign. The magnitude is absoluteValue or else |value|. Example: value -2, invert
        // null, absoluteValue 3 gives 3 * -1 = -3, and a value of 0 counts as positive.
        return (absoluteValue ?? Mathf.Abs(value)) * (invert ?? (value < 0) ? -1 : 1);
    }
}
