// Stand-in for the Unity engine's UnityEngine.TerrainData: holds a square heightmap (0..1); the 16×16 splat map has one
// unpainted layer (all weights 0).
namespace UnityEngine
{
    public class TerrainData : Object
    {
        private float[,] m_heights = new float[1, 1];

        public Vector3 size { get; set; } = new Vector3(1000, 600, 1000);

        public int heightmapResolution
        {
            get => m_heights.GetLength(0);
            set => m_heights = new float[value, value];
        }

        public int alphamapWidth => 16;

        public int alphamapHeight => 16;

        /// <summary>Writes heights[y, x] into the heightmap from (xBase, yBase).</summary>
        public void SetHeights(int xBase, int yBase, float[,] heights)
        {
            for (int y = 0; y < heights.GetLength(0); y++)
            {
                for (int x = 0; x < heights.GetLength(1); x++)
                {
                    m_heights[yBase + y, xBase + x] = heights[y, x];
                }
            }
        }

        /// <summary>Bilinear height at normalized (x, y), in world units (× size.y).</summary>
        public float GetInterpolatedHeight(float x, float y)
        {
            int last = heightmapResolution - 1;
            float fx = Mathf.Clamp01(x) * last, fy = Mathf.Clamp01(y) * last;
            int x0 = Mathf.Min((int)fx, System.Math.Max(last - 1, 0)), y0 = Mathf.Min((int)fy, System.Math.Max(last - 1, 0));
            int x1 = Mathf.Min(x0 + 1, last), y1 = Mathf.Min(y0 + 1, last);
            float bottom = Mathf.LerpUnclamped(m_heights[y0, x0], m_heights[y0, x1], fx - x0);
            float top = Mathf.LerpUnclamped(m_heights[y1, x0], m_heights[y1, x1], fx - x0);
            return Mathf.LerpUnclamped(bottom, top, fy - y0) * size.y;
        }

        public float[,,] GetAlphamaps(int x, int y, int width, int height) => new float[height, width, 1];
    }
}
