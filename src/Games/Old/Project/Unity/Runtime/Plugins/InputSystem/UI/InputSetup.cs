/*
 * Keeps gameplay input from reacting to UI controls, using cursor visibility as the UI-active
 * switch. While UI is active, every action map except the UI map is limited to non-pointer
 * devices. Also, each movement action that shares an effective path with any UI binding gets a
 * binding mask listing only its unshared paths. When the cursor hides, both restrictions are
 * cleared. UpdateConflicts must run before Apply, because Apply only toggles the masks recorded in
 * m_uiOverrides. Device changes refresh only the device filter, while Inputs.Changed rebuilds the
 * conflicts.
 */
using System;
using System.Collections.Generic;
using Rock;
using Rock.Unity;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.InputSystem.Utilities;

/// <summary>
/// This marks binding overrides where FPS UI should override gameplay inputs
/// </summary>
public class InputSetup : MonoBehaviour
{
    [NotNull, SerializeField]
    InputActionAsset m_asset;
    [NotNull, SerializeField, Header("UI")]
    InputActionMapReference m_uiActionMap;
    [NotNull, SerializeField, Header("Movement")]
    InputActionMapReference m_movementActionMap;
    [SerializeField, Tooltip("Automatically enable all actions")] 
    bool m_autoEnable = true; 
    
    /// <summary>
    /// Starts true, so Awake applies the UI restrictions first, and Update corrects this on the
    /// first frame if the cursor is hidden.
    /// </summary>
    bool m_uiActive = true;
    /// <summary>
    /// Rebuilt on each device change; Apply passes its backing array to the action maps as their
    /// device filter.
    /// </summary>
    ArrayList<InputDevice> m_gameplayDevices = new ArrayList<InputDevice>(8);
    /// <summary>
    /// One entry per movement action that has both conflicting and non-conflicting paths, holding
    /// the mask that Apply switches on and off.
    /// </summary>
    List<BindingInfo> m_uiOverrides = new List<BindingInfo>(32);

    static List<string>      m_tmpBindings = new List<string>(16);
    /// <summary>
    /// Scratch collections shared by all instances and filled only inside
    /// CollectionExtensions.Temporary scopes; UI path matching ignores case.
    /// </summary>
    static HashSet<string>   m_tmpUiBindings = new HashSet<string>(64, StringComparer.OrdinalIgnoreCase);

    struct BindingInfo
    {
        public InputAction Action;
        public InputBinding Mask;
    }

    void Awake()
    {
        InputSystem.onDeviceChange += OnDeviceChange;
        Inputs.Changed += OnInputsChanged;
        UpdateGameplayDevices();
        UpdateConflicts();
        Apply(true, true);
        if (m_autoEnable)
        {
            m_asset.Enable();
        }
    }

    void OnDestroy()
    {
        Inputs.Changed -= OnInputsChanged;
        InputSystem.onDeviceChange -= OnDeviceChange;
        m_uiActive = false;
        // m_uiActive is forced false first, so this Apply sets devices and masks to null and
        // undoes what this component set.
        Apply(true, true);
    }

    void Update()
    {
        // Polled every frame; Apply runs only when visibility flips.
        if (m_uiActive != Cursor.visible)
        {
            m_uiActive = Cursor.visible;
            Apply(true, true);
        }
    }

    void OnDeviceChange(InputDevice device, InputDeviceChange change)
    {
        UpdateGameplayDevices();
        // A device change only alters the device filter, so the masks are left alone.
        Apply(applyActions: false);
        
        if (change == InputDeviceChange.ConfigurationChanged && device is Keyboard) // layout changed
        {
            // A keyboard layout change can change resolved paths, so this raises Changed, which
            // also reaches this instance's OnInputsChanged and rebuilds the conflicts.
            Inputs.RaiseChanged();
        }
    }

    void OnInputsChanged()
    {
        UpdateConflicts();
        // UpdateConflicts has already set the masks; only the device filter is skipped here.
        Apply(applyDeviceMask: false);
    }

    void UpdateGameplayDevices()
    {
        m_gameplayDevices.Clear();
        foreach (var device in InputSystem.devices)
        {
            // Pointer devices such as mice, pens and touchscreens are left out, so while UI is
            // active only the UI map can use them.
            if (device is Pointer)
            {
                continue;
            }

            m_gameplayDevices.Add(device);
        }
    }

    void UpdateConflicts()
    {
        m_uiOverrides.Clear();
        using (CollectionExtensions.Temporary(m_tmpUiBindings))
        {
            // Collect ALL resolved ui bindings
            if (m_uiActionMap.TryGetActionMap(out var uiActionMap))
            {
                foreach (var action in uiActionMap.actions)
                {
                    foreach (var binding in action.bindings)
                    {
                        // effectivePath uses the override path when one is set, so rebinding
                        // changes which paths conflict.
                        var path = binding.effectivePath;
                        if (!string.IsNullOrEmpty(path))
                        {
                            m_tmpUiBindings.Add(path);
                        }
                    }
                }
            }

            if (m_movementActionMap.TryGetActionMap(out var movementActionMap))
            {
                foreach (var action in movementActionMap.actions)
                {
                    using (CollectionExtensions.Temporary(m_tmpBindings))
                    {
                        var hasConflictingBindings = false;
                        foreach (var binding in action.bindings)
                        {
                            var path = binding.effectivePath;
                            if (!string.IsNullOrEmpty(path))
                            {
                                // For example, a move action bound to <Keyboard>/w and
                                // <Gamepad>/leftStick, with a UI action on <Gamepad>/leftStick,
                                // keeps only <Keyboard>/w.
                                if (!m_tmpUiBindings.Contains(path))
                                {
                                    m_tmpBindings.Add(path);
                                }
                                else
                                {
                                    hasConflictingBindings = true;
                                }
                            }
                        }

                        // If every path conflicts, nothing is kept, so the action gets no mask and
                        // is not tracked, and all its bindings stay live.
                        if (hasConflictingBindings && m_tmpBindings.Count > 0) 
                        {
                            var bindingInfo = new BindingInfo
                            {
                                Action = action,
                                Mask = new InputBinding
                                {
                                    path = string.Join(";", m_tmpBindings),
                                }
                            };

                            m_uiOverrides.Add(bindingInfo);
                            // Set now so the mask matches the current mode without waiting for
                            // Apply.
                            action.bindingMask = m_uiActive ? bindingInfo.Mask : null;
                        }
                        else
                        {
                            // Clears any mask left from an earlier conflict that is now gone.
                            action.bindingMask = null;
                        }
                    }
                }
            }
        }
    }

    void Apply(bool applyDeviceMask = true, bool applyActions = true)
    {
        using (InputSystemExtensions.DeferBindingResolution())
        {
            if (applyDeviceMask)
            {
                var uiActionMapId = (Guid)m_uiActionMap.ActionMapId;
                foreach (var actionMap in m_asset.actionMaps)
                {
                    // The UI map is never given a device filter, so it keeps every device,
                    // pointers included.
                    if (actionMap.id == uiActionMapId)
                    {
                        continue;
                    }

                    // Uses the first Count entries of the device list's backing array; null
                    // removes the restriction when the UI is hidden.
                    actionMap.devices = m_uiActive ? new ReadOnlyArray<InputDevice>(m_gameplayDevices.Data, 0, m_gameplayDevices.Count) : (ReadOnlyArray<InputDevice>?)null;
                }
            }

            if (applyActions)
            {
                foreach (var binding in m_uiOverrides)
                {
                    // Masks restrict the tracked actions only while UI is active.
                    binding.Action.bindingMask = m_uiActive ? binding.Mask : null;
                }
            }
        }
    }
}
