// Stand-in for Unity's uGUI UnityEngine.UI.AspectRatioFitter: holds the aspect ratio (width / height) to fit.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class AspectRatioFitter : UIBehaviour
    {
        public float aspectRatio { get; set; } = 1f;
    }
}
