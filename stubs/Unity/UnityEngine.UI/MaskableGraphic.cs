// Stand-in for Unity's uGUI UnityEngine.UI.MaskableGraphic: a Graphic that masks could clip (no mask is modelled).
namespace UnityEngine.UI
{
    public abstract class MaskableGraphic : Graphic
    {
    }
}
