/*
 * Keeps a global developer-mode flag; EnabledOrEditor also reports true in the editor, and only a
 * real change of Enabled logs and notifies the Changed handlers.
 */
using System;
using System.Collections.Generic;

public static class DevMode {
    private static bool m_enabled = false;
    /// <summary>
    /// A HashSet, so a handler added twice is kept once and called once per change.
    /// </summary>
    private static HashSet<Action> m_callbacks = new HashSet<Action>();

    public static event Action Changed {
        add {
            m_callbacks.Add(value);
        }
        remove {
            m_callbacks.Remove(value);
        }
    }

    /// <summary>
    /// Is DevMode currently enabled, or is the editor running?
    /// </summary>
    public static bool EnabledOrEditor {
        get {
            return Enabled || UnityEngine.Application.isEditor;
        }
    }

    /// <summary>
    /// Is DevMode currently enabled?
    /// </summary>
    public static bool Enabled {
        get {
            return m_enabled;
        }
        set {
            bool changed = value != Enabled;
            m_enabled = value;

            if (changed) {
                UnityEngine.Debug.Log(m_enabled ? "DevMode enabled" : "DevMode disabled");
                // Iterates a copy so handlers may subscribe or unsubscribe while they are being
                // called.
                foreach(var callback in new List<Action>(m_callbacks)) {
                    callback();
                }
            }
        }
    }
}
