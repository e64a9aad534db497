// Stand-in for the Unity engine's UnityEngine.Avatar: holds the human description it was built from.
namespace UnityEngine
{
    public class Avatar : Object
    {
        public HumanDescription humanDescription { get; internal set; }
    }
}
