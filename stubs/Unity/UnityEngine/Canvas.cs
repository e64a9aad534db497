// Stand-in for the Unity engine's UnityEngine.Canvas: holds sorting and shader channel state; finds its root canvas.
namespace UnityEngine
{
    /// <summary>A UI root: its children draw in screen space, where world coordinates are pixels.</summary>
    public sealed class Canvas : Behaviour
    {
        public int sortingLayerID { get; set; }

        public int sortingOrder { get; set; }

        public bool overrideSorting { get; set; }

        public AdditionalCanvasShaderChannels additionalShaderChannels { get; set; }

        /// <summary>True when no canvas is above this one.</summary>
        public bool isRootCanvas => ParentCanvas == null;

        public Canvas rootCanvas
        {
            get
            {
                Canvas canvas = this;
                for (Canvas parent = ParentCanvas; parent != null; parent = parent.ParentCanvas)
                {
                    canvas = parent;
                }
                return canvas;
            }
        }

        private Canvas ParentCanvas => transform.parent != null ? transform.parent.GetComponentInParent<Canvas>() : null;

        /// <summary>Layout is computed when the rects are read, so there is nothing left to update.</summary>
        public static void ForceUpdateCanvases()
        {
        }
    }
}
