// Stand-in for the Burst package's X86 intrinsics: the instruction-set classes that code imports with `using static`.
namespace Unity.Burst.Intrinsics
{
    public static class X86
    {
        /// <summary>
        /// Empty, unlike Burst's, which holds intrinsics and support flags.
        /// </summary>
        public static class Avx
        {
        }

        public static class Sse4_1
        {
        }
    }
}
