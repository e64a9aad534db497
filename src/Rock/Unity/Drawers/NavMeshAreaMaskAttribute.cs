/*
 * Empty PropertyAttribute that tags a serialized field and carries no settings.
 */
using UnityEngine;

namespace Rock.Unity
{
    public class NavMeshAreaMaskAttribute : PropertyAttribute
    {
    }
}
