/*
 * Names a source object and maps its member names to exposed names, which binding components on
 * this object or its descendants look up when they are enabled.
 */
using System;
using Rock;
using UnityEngine;
using static UnityEngine.UnityObjectExtensions;

public class UiData : MonoBehaviour {
    [Tooltip("Object which is bound to UI")] public UnityEngine.Object Source;
    [Tooltip("Member bindings")] public Binding[] Bindings;

    void Update() {
        foreach (var binding in Bindings) {
                
        }
    }

    [Serializable]
    public struct Binding {
        public string MemberName;
        public string ExposedName;
    }
}
