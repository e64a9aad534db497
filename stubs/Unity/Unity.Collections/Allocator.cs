// Stand-in for the Unity.Collections package's Allocator: the lifetime a native container is created for.
namespace Unity.Collections
{
    public enum Allocator
    {
        Temp,
        Persistent,
    }
}
