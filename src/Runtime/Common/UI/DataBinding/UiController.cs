/*
 * A controller whose source is a Unity object chosen in the inspector; the constant holds that
 * field's serialized name.
 */
using UnityEngine;
using UnityEngine.Serialization;
using Rock.Unity;

[HideScriptField]
public class UiController : UiControllerBase
{
    public const string SourcePropertyName = "m_source";

    [SerializeField, ComponentSelect, FormerlySerializedAs("Source"), Tooltip("Object which is bound to UI")]
    private Object m_source;

    public override Object Source
    {
        get
        {
            return m_source;
        }
    }
}
