// Stand-in for the Unity engine's UnityEngine.ShaderVariantCollection: remembers whether it was warmed up.
namespace UnityEngine
{
    public sealed class ShaderVariantCollection : Object
    {
        public bool isWarmedUp { get; private set; }

        public void WarmUp()
        {
            isWarmedUp = true;
        }
    }
}
