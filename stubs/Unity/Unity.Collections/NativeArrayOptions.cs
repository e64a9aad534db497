// Stand-in for the Unity.Collections package's NativeArrayOptions: whether new native memory is zeroed.
namespace Unity.Collections
{
    public enum NativeArrayOptions
    {
        UninitializedMemory,
        ClearMemory,
    }
}
