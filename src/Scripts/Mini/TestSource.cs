/*
 * Holds six serialized fields of different primitive types and exposes each through a public
 * get/set property, giving UiData bindings named instance properties to resolve by reflection.
 */
using UnityEngine;

public class TestSource : MonoBehaviour {
    
    [SerializeField] float m_float;
    [SerializeField] ulong m_ulong;
    [SerializeField] long m_long;
    [SerializeField] bool m_bool;
    [SerializeField] char m_char = 'a';
    [SerializeField] string m_string;
    
    /// <summary>
    /// Each accessor reads or writes its backing field directly, with no checks or change
    /// notification.
    /// </summary>
    public float Float {
        get => m_float;
        set => m_float = value;
    }
    public ulong Ulong {
        get => m_ulong;
        set => m_ulong = value;
    }
    public long Long {
        get => m_long;
        set => m_long = value;
    }
    public bool Bool {
        get => m_bool;
        set => m_bool = value;
    }
    public char Char {
        get => m_char;
        set => m_char = value;
    }
    public string String {
        get => m_string;
        set => m_string = value;
    }
}
