/*
 * Spawns TotalCount child objects that each draw Mesh with Material, laid out in a grid of RowSize
 * columns spaced Distance apart, and shows an on-screen estimate of triangle throughput. Children
 * are rebuilt on enable and disable and after inspector edits, and are flagged so they are not
 * saved. Restart sets the baseline frame and time that the rate is measured from; Start first
 * calls it one second later.
 */
using System.Linq;

using UnityEngine;

using static UnityEngine.GUILayout;

namespace Unity.Kit
{
    [ExecuteInEditMode]
    public class TriangleTest : MonoBehaviour
    {
        public Mesh Mesh;
        public Material Material;

        public float Distance = 3;
        public int RowSize = 50;
        public int TotalCount = 150;

        public long MeshTriangleCount {
            get {
                long triangles = 0;
                if (Mesh != null) {
                    for (int i = 0; i < Mesh.subMeshCount; ++i)
                        triangles += Mesh.GetIndexCount(i);
                }
                // Index counts of every submesh are summed and divided by three, e.g. submeshes of
                // 36 and 24 indices give 60 / 3 = 20.
                return triangles / 3;
            }
        }

        /// <summary>
        /// Frames since Restart times instances times triangles per mesh, over elapsed seconds: 600
        /// frames * 150 * 20 / 10 s = 180,000 per second.
        /// </summary>
        public float TrianglesPerSecond =>
            (Time.renderedFrameCount - m_startFrame) * TotalCount * MeshTriangleCount / (Time.realtimeSinceStartup - m_startTime);

        void OnValidate() {
            // The rebuild is deferred instead of run inside OnValidate.
            EditorUtils.DelayCall(() => Refresh(), false);
        }

        void Refresh() {
            // Unity's overloaded null check skips a component destroyed before the delayed call
            // runs.
            if (this != null)
                UpdateChildren(isActiveAndEnabled);
        }        

        #region GUI

        int m_startFrame;
        float m_startTime;
        float m_lastUpdate;
        string m_text;

        void OnGUI() {
            // The text is recomputed at most every half second, so it stays readable.
            if (m_lastUpdate + 0.5f < Time.realtimeSinceStartup) {
                // Dividing by 60 gives triangles per frame at 60 fps, and by 1e6 gives millions.
                m_text = $"Triangles per frame @60 fps: {(TrianglesPerSecond / 60 / 1e6f):0.00}M";
                m_lastUpdate = Time.realtimeSinceStartup;
            }

            BeginArea(new Rect(Screen.width / 2 - 60, 10, 120, 300));

            BeginVertical(GUI.skin.box);
            Label(Rock.GuiUtils.GetTempContent(m_text));

            if (Button("Reset"))
                Restart();
            EndVertical();

            EndArea();
        }

        #endregion

        #region Logic

        void Start() {
            Invoke(nameof(Restart), 1);
        }

        public void Restart() {
            m_startFrame = Time.renderedFrameCount;
            m_startTime = Time.realtimeSinceStartup;
        }

        void OnEnable() => UpdateChildren(true);
        void OnDisable() => UpdateChildren(false);

        void UpdateChildren(bool enabled) {
            // ToArray snapshots the children first, so destroying them does not disturb the
            // enumeration; every child is removed, not only spawned ones.
            foreach (var child in transform.GetChildren().ToArray())
                child.gameObject.DestroyAuto();

            if (enabled && Mesh != null) {
                for(var i=0 ; i<TotalCount ; ++i)
                    SpawnInstance(i);
            }
        }

        void SpawnInstance(int i) {
            // With RowSize 50 and Distance 3, index 120 gives row 2, column 20, offset (60, -6).
            var row = i / RowSize;
            var col = i % RowSize;
            var testObj = new GameObject("Sphere") {
                hideFlags = HideFlags.DontSaveInEditor | HideFlags.DontSaveInBuild,
                transform = {
                    position = transform.position + new Vector3(col * Distance, -row * Distance)
                }
            };
            testObj.transform.SetParent(transform);
            var meshFilter = testObj.AddComponent<MeshFilter>();
            var meshRenderer = testObj.AddComponent<MeshRenderer>();
            meshFilter.sharedMesh = Mesh;
            meshRenderer.sharedMaterial = Material;
        }
        
        #endregion
    }
}
