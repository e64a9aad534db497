// Stand-in for the Input System package's InputSystem: device list and its change events, interaction registry,
// settings, and the binding resolution and timers of enabled actions.
using System;
using System.Collections.Generic;
using UnityEngine.InputSystem.Utilities;

namespace UnityEngine.InputSystem
{
    public static class InputSystem
    {
        private static readonly List<InputDevice> s_devices = new List<InputDevice>();
        private static readonly Dictionary<string, Type> s_interactions = new Dictionary<string, Type>(StringComparer.OrdinalIgnoreCase);
        internal static readonly List<InputAction> s_enabledActions = new List<InputAction>();
        private static int s_deferCount;
        private static bool s_resolvePending;

        public static InputSettings settings { get; set; } = new InputSettings();

        public static ReadOnlyArray<InputDevice> devices => s_devices.ToArray();

        public static event Action<InputDevice, InputDeviceChange> onDeviceChange;

        /// <summary>Registers an interaction under its type name without the "Interaction" suffix.</summary>
        public static void RegisterInteraction<T>()
        {
            string name = typeof(T).Name;
            s_interactions[name.EndsWith("Interaction") ? name.Substring(0, name.Length - "Interaction".Length) : name] = typeof(T);
        }

        public static void AddDevice(InputDevice device)
        {
            s_devices.Add(device);
            BindingsChanged();
            onDeviceChange?.Invoke(device, InputDeviceChange.Added);
        }

        public static void RemoveDevice(InputDevice device)
        {
            if (s_devices.Remove(device))
            {
                BindingsChanged();
                onDeviceChange?.Invoke(device, InputDeviceChange.Removed);
            }
        }

        /// <summary>The device's configuration (e.g. keyboard layout) changed; reported at once.</summary>
        public static void QueueConfigChangeEvent(InputDevice device)
        {
            onDeviceChange?.Invoke(device, InputDeviceChange.ConfigurationChanged);
        }

        internal static Type FindInteraction(string name)
        {
            return s_interactions.TryGetValue(name, out Type type) ? type : throw new InvalidOperationException($"No interaction with name '{name}' has been registered");
        }

        /// <summary>Enabled actions re-resolve their controls now, or when the last deferral scope ends.</summary>
        internal static void BindingsChanged()
        {
            if (s_deferCount > 0)
            {
                s_resolvePending = true;
                return;
            }
            foreach (InputAction action in s_enabledActions.ToArray())
            {
                action.Resolve();
            }
        }

        internal static void BeginDeferResolution()
        {
            s_deferCount++;
        }

        internal static void EndDeferResolution()
        {
            if (--s_deferCount == 0 && s_resolvePending)
            {
                s_resolvePending = false;
                BindingsChanged();
            }
        }

        internal static void OnControlChanged(InputControl control)
        {
            foreach (InputAction action in s_enabledActions.ToArray())
            {
                action.OnControlChanged(control);
            }
        }

        /// <summary>The input update of each frame (PreUpdate): expired interaction timers fire.</summary>
        internal static void Update()
        {
            foreach (InputAction action in s_enabledActions.ToArray())
            {
                action.CheckTimeout(Time.realtimeSinceStartup);
            }
        }

        /// <summary>Fresh world: no devices, no enabled actions, default settings.</summary>
        internal static void Reset()
        {
            s_devices.Clear();
            s_enabledActions.Clear();
            settings = new InputSettings();
            s_deferCount = 0;
            s_resolvePending = false;
        }
    }
}
