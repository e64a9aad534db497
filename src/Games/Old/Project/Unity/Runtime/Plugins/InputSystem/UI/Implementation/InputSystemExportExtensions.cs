/*
 * Builds lists of InputBindingOverrideData from bindings that carry overrides, and applies such
 * lists back to an action asset or a single action. Export skips composite heads, so only part
 * bindings are stored, and import likewise refuses to override a composite. On import, each entry
 * is resolved from its guid to a binding index. Entries that do not resolve are logged and
 * skipped, and the rest are still applied. The remove-then-apply steps run inside
 * DeferBindingResolution.
 */
using System;
using Rock;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.InputSystem.Utilities;

public static class InputSystemExportExtensions
{
    public static List<InputBindingOverrideData> ExportOverrides(this IInputActionCollection2 actions)
    {
        var result = new List<InputBindingOverrideData>();
        actions.ExportOverrides(result);
        return result;
    }

    /// <summary>
    /// Appends without clearing result, so several collections can be gathered into one list.
    /// </summary>
    public static void ExportOverrides(this IInputActionCollection2 actions, List<InputBindingOverrideData> result)
    {
        foreach (var binding in actions.bindings)
        {
            // The collection overload looks up the owning action by binding.action before the
            // composite check in the action overload.
            result.AddBindingOverride(binding, actions);
        }
    }

    public static List<InputBindingOverrideData> ExportOverrides(this InputAction action)
    {
        var result = new List<InputBindingOverrideData>();
        action.ExportOverrides(result);
        return result;
    }

    public static void ExportOverrides(this InputAction action, List<InputBindingOverrideData> result)
    {
        // If IsSingletonAction holds, every binding is exported and paired with the action itself.
        // Otherwise, only bindings that trigger this action are kept, and their action is found
        // again through the action map.
        bool exportAll = action.IsSingletonAction();
        foreach (var binding in action.bindings)
        {
            if (!exportAll && !binding.TriggersAction(action))
            {
                continue;
            }

            if (exportAll)
            {
                result.AddBindingOverride(binding, action);
            }
            else
            {
                result.AddBindingOverride(binding, action.actionMap);
            }
        }
    }

    public static void AddBindingOverride(this List<InputBindingOverrideData> list, InputBinding binding, InputAction action)
    {
        // Bindings with no override and composite heads both add nothing.
        if (binding.hasOverrides && !binding.isComposite)
        {
            list.Add(new InputBindingOverrideData(action, binding));
        }
    }

    public static void AddBindingOverride(this List<InputBindingOverrideData> list, InputBinding binding, IInputActionCollection2 actions)
    {
        if (binding.hasOverrides)
        {
            var action = actions.FindAction(binding.action);
            list.AddBindingOverride(binding, action);
        }
    }

    public static void ApplyBindingOverrides(this InputActionAsset actionAsset, ArrayReader<InputBindingOverrideData> bindings, bool removeExisting = true)
    {
        using (InputSystemExtensions.DeferBindingResolution())
        {
            if (removeExisting)
            {
                // With removeExisting false, the list is layered over the current overrides, and
                // bindings that are not in it keep theirs.
                actionAsset.RemoveAllBindingOverrides();
            }

            foreach (var bindingOverride in bindings)
            {
                // An Id that yields no guid, or a guid that matches no binding in the asset, is
                // logged with the asset as context and skipped.
                if (!bindingOverride.TryGetGuid(out var guid) || !actionAsset.TryFindBinding(guid, out var index, out InputActionMap actionMap))
                {
                    Debug.LogError($"Binding '{bindingOverride.Id ?? string.Empty}' not found in action asset {actionAsset}", actionAsset);
                    continue;
                }

                // Mirrors the export side, which never writes composite heads.
                if (actionMap.bindings[index].isComposite)
                {
                    Debug.LogWarning($"Binding override '{bindingOverride.Id ?? string.Empty}' ignored, cannot override composite");
                    continue;
                }

                // index counts within actionMap.bindings, as returned alongside that map by
                // TryFindBinding.
                actionMap.ApplyBindingOverride(index, bindingOverride.OverrideBinding);
            }
        }
    }

    public static void ApplyBindingOverrides(this InputAction action, ArrayReader<InputBindingOverrideData> bindings, bool removeExisting = true)
    {
        using (InputSystemExtensions.DeferBindingResolution())
        {
            if (removeExisting)
            {
                action.RemoveAllBindingOverrides();
            }

            foreach (var bindingOverride in bindings)
            {
                // Here the index counts within the action's own bindings, which is what
                // InputAction.ApplyBindingOverride expects.
                if (!bindingOverride.TryGetGuid(out var guid) || !action.TryFindBinding(guid, out var index))
                {
                    // The log context is the owning asset when the action belongs to a map, and
                    // null otherwise.
                    Debug.LogError($"Binding '{bindingOverride.Id ?? string.Empty}' not found in action {action.name}, action guid: {action.id}", action.actionMap != null ? action.actionMap.asset : null);
                    continue;
                }

                action.ApplyBindingOverride(index, bindingOverride.OverrideBinding);
            }
        }
    }
}
