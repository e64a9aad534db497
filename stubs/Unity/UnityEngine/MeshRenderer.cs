// Stand-in for the Unity engine's UnityEngine.MeshRenderer: holds its material (see Renderer); nothing is drawn.
namespace UnityEngine
{
    public class MeshRenderer : Renderer
    {
    }
}
