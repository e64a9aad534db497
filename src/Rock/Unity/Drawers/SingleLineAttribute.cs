/*
 * Empty PropertyAttribute that tags a serialized field and carries no settings.
 */
namespace Rock.Unity
{
    public class SingleLineAttribute : UnityEngine.PropertyAttribute
    {
    }
}
