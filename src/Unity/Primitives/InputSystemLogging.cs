/*
 * Writes input devices to the Unity console. After the first scene loads, it logs every device
 * along with its actuated controls. After that, while the application is playing, it logs one
 * entry each time a device is added, changes usage or is removed. Each device passes through
 * LogDevice, which writes a summary line and can add a line for each control that is currently
 * actuated.
 */
using System.Text;
using UnityEngine;
using UnityEngine.InputSystem;

public static class InputSystemLogging
{
    [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.AfterSceneLoad)]
    static void Init()
    {
        LogDevices();
        // Removing the handler before adding it keeps a repeated Init from subscribing it twice.
        InputSystem.onDeviceChange -= OnDeviceChange;
        InputSystem.onDeviceChange += OnDeviceChange;
    }

    static void OnDeviceChange(InputDevice device, InputDeviceChange change)
    {
        if (Application.isPlaying)
        {
            // A usage change is logged under the same "Device added" prefix as a new device.
            if (change == InputDeviceChange.Added || change == InputDeviceChange.UsageChanged)
            {
                var log = new StringBuilder(256);
                log.Append("Device added: ");
                LogDevice(log, device, true);
                Debug.Log(log);
            }
            else if (change == InputDeviceChange.Removed)
            {
                var log = new StringBuilder(256);
                log.Append("Device removed: ");
                // Controls are not listed for a device being removed.
                LogDevice(log, device, false);
                Debug.Log(log);
            }
        }
    }

    public static void LogDevices()
    {
        var log = new StringBuilder(1024);
        log.AppendLine("InputDeviceList:");
        foreach (var device in InputSystem.devices)
        {
            LogDevice(log, device, true);
        }

        Debug.Log(log);
    }

    static void LogDevice(StringBuilder log, InputDevice device, bool includeActuatedControls)
    {
        // Null strings are written as empty ones, so every field label still appears in the line.
        log.Append("Name: ").Append(device.name ?? string.Empty);
        log.Append(", Display name: ").Append(device.displayName ?? string.Empty);
        log.Append(", Short display name: ").Append(device.shortDisplayName ?? string.Empty);
        log.Append(", Type: ").Append(device.GetType().Name);
        log.Append(", Layout: ").Append(device.layout ?? string.Empty);
        log.Append(", Path: ").Append(device.path ?? string.Empty);
        log.AppendLine();

        if (includeActuatedControls)
        {
            foreach (var control in device.allControls)
            {
                // Only controls actuated at this moment are listed, each with its current value
                // read as an object and formatted through ToString.
                if (control.IsActuated())
                {
                    log.Append(" - ").Append(control.name ?? string.Empty).Append(", Display name: ").Append(control.displayName ?? string.Empty);
                    log.Append(", Type: ").Append(control.GetType().Name).Append(", Value: ")
                        .Append(control.ReadValueAsObject()
                                       .ToString());
                    log.AppendLine();
                }
            }
        }
    }
}
