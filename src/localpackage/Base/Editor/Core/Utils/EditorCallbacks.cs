/*
 * Static methods accept an Action for update or delayed calls; their bodies are empty.
 */
using System;

static internal class EditorCallbacks {
    public static void AddUpdate(Action action) { }
    public static void RemoveUpdate(Action action) { }

    public static void AddDelayCall(Action action) { }
}
