// Stand-in for the Unity engine's UnityEngine.Assertions.Assert: src/ only imports the namespace and calls no member.
namespace UnityEngine.Assertions
{
    public static class Assert
    {
    }
}
