/*
 * NotNullAttribute with no additions, so fields that use it must not be empty.
 */
namespace Rock.Unity
{
    public class VersionAttribute : NotNullAttribute
    {
    }
}
