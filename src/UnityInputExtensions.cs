/*
 * Extension helpers over the Input System for enabling actions, finding bindings by index, id or
 * group, finding actions by name, matching bindings to actions, filling dead zone defaults and
 * checking usages. The lookups follow a Try pattern: they search in order, the first match wins,
 * and on a miss they return false with -1 or null outputs.
 */
using System;
using Rock;
using Rock.Text;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.InputSystem.LowLevel;
using UnityEngine.InputSystem.Utilities;

/// <summary>
/// Wraps methods on <see cref="UnityEngine.InputSystem"/> to make them easier to use.
/// </summary>
public static partial class InputSystemExtensions
{
    public static void Enable(this InputAction action, bool enable)
    {
        if (enable)
            action.Enable();
        else
            action.Disable();
    }

    public static bool IsPerformed(this InputAction action) => action.phase == InputActionPhase.Performed;

    public static bool TryFindChild(this InputControl device, string path, int indexInPath, out InputControl control)
    {
        // InputControlPath.TryFindChild gives null when no child matches, which becomes a false
        // result here.
        control = InputControlPath.TryFindChild(device, path, indexInPath);
        return control != null;
    }

    public static bool TryGetBinding(this InputAction action, int bindingIndex, out InputBinding binding)
    {
        // An index out of range returns false with a default binding instead of throwing.
        if (bindingIndex >= 0 && bindingIndex < action.bindings.Count)
        {
            binding = action.bindings[bindingIndex];
            return true;
        }

        binding = default;
        return false;
    }

    public static bool TryFindBinding(this InputAction action, Guid bindingId, out int bindingIndex)
    {
        for (var i = 0; i < action.bindings.Count; i++)
        {
            if (action.bindings[i].id == bindingId)
            {
                bindingIndex = i;
                return true;
            }
        }

        bindingIndex = -1;
        return false;
    }

    /// <summary>
    /// Every action in every map is searched, and bindingIndex counts within the found action's own
    /// bindings.
    /// </summary>
    public static bool TryFindBinding(this InputActionAsset asset, Guid bindingId, out int bindingIndex, out InputAction action)
    {
        foreach (var actionMap in asset.actionMaps)
        {
            foreach (var actionCandidate in actionMap.actions)
            {
                for (var i = 0; i < actionCandidate.bindings.Count; i++)
                {
                    if (actionCandidate.bindings[i].id == bindingId)
                    {
                        bindingIndex = i;
                        action = actionCandidate;
                        return true;
                    }
                }
            }
        }

        bindingIndex = -1;
        action = null;
        return false;
    }

    /// <summary>
    /// Here bindingIndex counts within the map's binding list, which can differ from an index
    /// within a single action.
    /// </summary>
    public static bool TryFindBinding(this InputActionAsset asset, Guid bindingId, out int bindingIndex, out InputActionMap actionMap)
    {
        foreach (var actionMapCandidate in asset.actionMaps)
        {
            for (var i = 0; i < actionMapCandidate.bindings.Count; i++)
            {
                if (actionMapCandidate.bindings[i].id == bindingId)
                {
                    bindingIndex = i;
                    actionMap = actionMapCandidate;
                    return true;
                }
            }
        }

        bindingIndex = -1;
        actionMap = null;
        return false;
    }

    /// <summary>
    /// The scan starts at firstBindingIndex so a caller can continue past an earlier match; a null
    /// or empty group never matches, and unless includeEmpty is set, bindings with an empty
    /// effective path are skipped.
    /// </summary>
    public static bool TryFindBindingByGroup(this InputAction action, string group, int firstBindingIndex, bool includeEmpty, out int bindingIndex)
    {
        if (!string.IsNullOrEmpty(group))
        {
            for (var i = firstBindingIndex; i < action.bindings.Count; i++)
            {
                var binding = action.bindings[i];
                if (MatchesSingleGroup(binding.groups, group))
                {
                    if (includeEmpty || !string.IsNullOrEmpty(binding.effectivePath))
                    {
                        bindingIndex = i;
                        return true;
                    }
                }
            }
        }

        bindingIndex = -1;
        return false;
    }

    /// <summary>
    /// The mask is a semicolon-separated list, and a hit counts only when it is bounded on both
    /// sides by the string's edge or ';'. For "Gamepad;Keyboard&amp;Mouse" with "Keyboard", the hit
    /// at 8 has ';' before it but '&amp;' after it, and no later hit follows, so the result is
    /// false; a null mask also gives false.
    /// </summary>
    public static bool MatchesSingleGroup(string groupsMask, string groupName)
    {
        for (var indexOfGroup = groupsMask?.IndexOf(groupName, StringComparison.Ordinal) ?? -1; indexOfGroup >= 0; indexOfGroup = groupsMask.IndexOf(groupName, indexOfGroup + 1, StringComparison.Ordinal))
        {
            var indexBeforeGroup = indexOfGroup - 1;
            var indexAfterGroup = indexOfGroup + groupName.Length;
            if ((indexBeforeGroup < 0 || groupsMask[indexBeforeGroup] == ';')
                && (indexAfterGroup >= groupsMask.Length || groupsMask[indexAfterGroup] == ';'))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Names are compared ignoring case, and the first matching action across all maps is returned.
    /// </summary>
    public static bool TryFindActionByName(this InputActionAsset asset, StringSpan actionName, out InputAction action)
    {
        foreach (var actionMap in asset.actionMaps)
        {
            foreach (var actionCandidate in actionMap.actions)
            {
                if (actionName.Equals(actionCandidate.name, StringComparison.OrdinalIgnoreCase))
                {
                    action = actionCandidate;
                    return true;
                }
            }
        }

        action = null;
        return false;
    }

    /// <summary>
    /// Only an action field that parses as a GUID yields an id; a name or empty value yields the
    /// empty Guid.
    /// </summary>
    public static Guid GetActionId(this InputBinding binding)
    {
        if (!string.IsNullOrEmpty(binding.action) && Guid.TryParse(binding.action, out var actionId))
        {
            return actionId;
        }

        return default;
    }

    public static bool IsSingletonAction(this InputAction action) => action.actionMap == null;

    /// <summary>
    /// A binding triggers the action when its action field equals the action's name ignoring case,
    /// or parses to the action's id.
    /// </summary>
    public static bool TriggersAction(this InputBinding binding, InputAction action) => string.Compare(action.name, binding.action, StringComparison.InvariantCultureIgnoreCase) == 0 ||
                                                                                        GetActionId(binding) == action.id;

    /// <summary>
    /// Zero or negative bounds are replaced with the project's default dead zone values; the
    /// adjusted copy is returned.
    /// </summary>
    public static DeadZone OrDefault(this DeadZone deadZone)
    {
        if (deadZone.Min <= 0)
            deadZone.Min = InputSystem.settings.defaultDeadzoneMin;
        if (deadZone.Max <= 0)
            deadZone.Max = InputSystem.settings.defaultDeadzoneMax;
        return deadZone;
    }

    public static bool HasUsage(this InputControl control, string usage)
    {
        foreach (var controlUsage in control.usages)
        {
            if (controlUsage.Equals((object)usage))
            {
                return true;
            }
        }

        return false;
    }
}
