// Stand-in for Unity's uGUI UnityEngine.UI.Graphic: colour, material, raycast target; Rebuild builds its mesh for the CanvasRenderer.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform), typeof(CanvasRenderer))]
    public abstract class Graphic : UIBehaviour
    {
        [SerializeField]
        private Color m_Color = Color.white;
        [SerializeField]
        private bool m_RaycastTarget = true;
        [SerializeField]
        private Material m_Material;
        private bool m_VertsDirty;

        protected static Texture2D s_WhiteTexture => Texture2D.whiteTexture;

        public Color color
        {
            get { return m_Color; }
        }

        public bool raycastTarget
        {
            get { return m_RaycastTarget; }
            set { m_RaycastTarget = value; }
        }

        public virtual Material material
        {
            get { return m_Material; }
        }

        public virtual Texture mainTexture => s_WhiteTexture;

        public Canvas canvas => GetComponentInParent<Canvas>();

        public RectTransform rectTransform => (RectTransform)transform;

        public CanvasRenderer canvasRenderer => GetComponent<CanvasRenderer>();

        protected bool useLegacyMeshGeneration { get; set; }

        protected override void OnEnable()
        {
            base.OnEnable();
            SetVerticesDirty();
            SetMaterialDirty();
        }

        public virtual void SetVerticesDirty()
        {
            m_VertsDirty = true;
        }

        /// <summary>Nothing to redo: the stand-in keeps no material state of the CanvasRenderer.</summary>
        public virtual void SetMaterialDirty()
        {
        }

        /// <summary>The rect in local space (the canvas is not pixel-snapped).</summary>
        public Rect GetPixelAdjustedRect()
        {
            return rectTransform.rect;
        }

        /// <summary>A plain graphic has no native size.</summary>
        public virtual void SetNativeSize()
        {
        }

        /// <summary>At PreRender a dirty mesh is rebuilt through OnPopulateMesh and handed to the CanvasRenderer.</summary>
        public virtual void Rebuild(CanvasUpdate update)
        {
            if (update != CanvasUpdate.PreRender)
            {
                return;
            }
            if (m_VertsDirty)
            {
                VertexHelper vertexHelper = new VertexHelper();
                OnPopulateMesh(vertexHelper);
                Mesh mesh = new Mesh();
                vertexHelper.FillMesh(mesh);
                canvasRenderer.SetMesh(mesh);
                m_VertsDirty = false;
            }
        }

        /// <summary>A quad over the rect, uv 0..1, in the graphic's colour.</summary>
        protected virtual void OnPopulateMesh(VertexHelper vh)
        {
            Rect r = GetPixelAdjustedRect();
            Color32 color32 = color;
            vh.Clear();
            vh.AddVert(new Vector3(r.xMin, r.yMin), color32, new Vector2(0f, 0f));
            vh.AddVert(new Vector3(r.xMin, r.yMax), color32, new Vector2(0f, 1f));
            vh.AddVert(new Vector3(r.xMax, r.yMax), color32, new Vector2(1f, 1f));
            vh.AddVert(new Vector3(r.xMax, r.yMin), color32, new Vector2(1f, 0f));
            vh.AddTriangle(0, 1, 2);
            vh.AddTriangle(2, 3, 0);
        }

        /// <summary>Whether the screen point lies on the graphic's rect (world space of a screen-space canvas is pixels).</summary>
        internal bool Contains(Vector2 screenPoint)
        {
            Vector3 local = rectTransform.InverseTransformPoint(new Vector3(screenPoint.x, screenPoint.y, 0f));
            Rect r = rectTransform.rect;
            return local.x >= r.xMin && local.x <= r.xMax && local.y >= r.yMin && local.y <= r.yMax;
        }
    }
}
