// Stand-in for Unity's uGUI UnityEngine.EventSystems.RaycastResult: an object hit by a raycaster, with its draw depth.
namespace UnityEngine.EventSystems
{
    public struct RaycastResult
    {
        public GameObject gameObject;
        public BaseRaycaster module;
        public int depth;
    }
}
