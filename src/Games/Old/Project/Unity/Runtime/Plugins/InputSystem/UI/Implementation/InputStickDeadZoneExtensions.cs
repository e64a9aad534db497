using UnityEngine;
using UnityEngine.InputSystem;

public static class InputStickDeadZoneExtensions
{
    // Issue: StickDeadzoneProcessor which uses the default deadzone values has a "max" value of 1f wich is incorrect and
    // leads to snapping, ideally we want to pass zero parameters (Stick((params))) which means that he is gonna use the defaults
    public const string StickDeadZoneName = "StickDeadzone";

    /// <summary>
    /// Returns true whenever the entry exists, even if it has no min or max field.
    /// </summary>
    public static bool TryGetStickDeadZone(this InputParameters parameters, out float min, out float max)
    {
        if (parameters.TryGetParameter(StickDeadZoneName, "min", "max", Vector2.zero, out var deadZone))
        {
            // A zero or missing field means "use the project default". An explicit zero therefore
            // cannot be stored.
            min = deadZone.x == 0 ? InputSystem.settings.defaultDeadzoneMin : deadZone.x;
            max = deadZone.y == 0 ? InputSystem.settings.defaultDeadzoneMax : deadZone.y;
            return true;
        }

        min = 0;
        max = 0;
        return false;
    }

    /// <summary>
    /// Writes into the list shared with the caller's copy and replaces any other fields of the
    /// entry.
    /// </summary>
    public static void SetStickDeadZone(this InputParameters parameters, float min, float max)
    {
        parameters.SetParameter(StickDeadZoneName, "min", "max", new Vector2(min, max));
    }

    public static void RemoveStickDeadZone(this InputParameters parameters)
    {
        parameters.RemoveParameter(StickDeadZoneName);
    }

    public static Vector2 GetStickDeadZone(this InputBinding binding)
    {
        if (InputParameters.Parse(binding.effectiveProcessors).TryGetStickDeadZone(out var min, out var max))
            return new Vector2(min, max);

        return new Vector2(InputSystem.settings.defaultDeadzoneMin, InputSystem.settings.defaultDeadzoneMax);
    }

    /// <summary>
    /// A null argument keeps the current value. Nothing is written unless a value really changes.
    /// With no processor present, asking for the project defaults writes nothing and returns false.
    /// </summary>
    public static bool OverrideStickDeadZone(this ref InputBinding binding, float? min, float? max)
    {
        var changed = false;
        // Parsing the effective processors keeps every other processor on the binding when the
        // override string is rebuilt.
        var parameters = InputParameters.Parse(binding.effectiveProcessors);
        if (!parameters.TryGetStickDeadZone(out var currentMin, out var currentMax))
        {
            currentMin = InputSystem.settings.defaultDeadzoneMin;
            currentMax = InputSystem.settings.defaultDeadzoneMax;
        }

        var newMin = min ?? currentMin;
        var newMax = max ?? currentMax;
        if (newMin != currentMin || newMax != currentMax)
        {
            changed = true;
            parameters.SetStickDeadZone(newMin, newMax);
            // we can override because we know effective processors are always present
            binding.overrideProcessors = parameters.Serialize();
        }

        return changed;
    }
}
