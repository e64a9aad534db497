// Stand-in for the Unity engine's UnityEngine.CanvasGroup: holds whether the UI under it takes input; nothing is drawn.
namespace UnityEngine
{
    public sealed class CanvasGroup : Behaviour
    {
        public bool interactable { get; set; } = true;
    }
}
