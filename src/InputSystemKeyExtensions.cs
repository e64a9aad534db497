using UnityEngine;
using UnityEngine.InputSystem;

public static class InputSystemKeyExtensions
{
    static readonly Key[] m_keyCodesToKeys = EnumField.CreateCrossIndexTableSafe<KeyCode, Key>();

    static readonly KeyCode[] m_keysToKeyCodes = EnumField.CreateCrossIndexTableSafe<Key, KeyCode>();

    /// <summary>
    ///Converts a KeyCode to a Key.
    /// </summary>
    public static Key ToKey(this KeyCode keyCode) => m_keyCodesToKeys.At((int)keyCode);

    /// <summary>
    ///Converts a Key to a KeyCode.
    /// </summary>
    public static KeyCode ToKeyCode(this Key key) => m_keysToKeyCodes.At((int)key);
}
