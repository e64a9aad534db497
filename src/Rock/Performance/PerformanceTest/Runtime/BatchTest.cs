/*
 * Spawns a grid of child objects that all share one mesh and material and reports how many of them
 * are rendered per second. UpdateChildren destroys every child, then, when enabled and a Mesh is
 * set, recreates TotalCount instances. OnEnable, OnDisable and the delayed Refresh from OnValidate
 * all go through UpdateChildren. Restart records a start frame and time, and BatchesPerSecond
 * measures from that point. OnGUI shows the figure, recomputing the text at most every half
 * second.
 */
using System.Linq;
using Rock;
using UnityEngine;

[ExecuteInEditMode]
public class BatchTest : MonoBehaviour
{
    public int RowSize = 100;
    public int TotalCount = 1000;
    public float Distance = 2;
    public Mesh Mesh;
    public Material Material;

    const int MaxRowCount = 100;

    int m_startFrame;
    float m_startTime;

    /// <summary>
    /// Rendered frames since Restart times instances per frame, over elapsed real seconds: 120
    /// frames of 1000 in 2 s gives 60000.
    /// </summary>
    public float BatchesPerSecond => (Time.renderedFrameCount - m_startFrame) * TotalCount / (Time.realtimeSinceStartup - m_startTime);

    void OnValidate()
    {
        EditorUtils.DelayCall(() => 
        {
            Refresh();
        });
    }

    void Refresh()
    {
        // Unity's overloaded null check makes the delayed call do nothing if the component was
        // destroyed before it ran.
        if (this != null)
            UpdateChildren(isActiveAndEnabled);
    }

    float m_lastUpdate;
    string m_text;

    void OnGUI()
    {
        if (m_lastUpdate + 0.5f < Time.realtimeSinceStartup)
        {
            // 60000 per second divided by 60 and 1000 shows "1.00k".
            m_text = $"Batches per frame @60 fps: {BatchesPerSecond / 60 / 1000:0.00}k";
            m_lastUpdate = Time.realtimeSinceStartup;
        }

        GUILayout.BeginArea(new Rect(Screen.width / 2 - 60, 10, 120, 300));
        GUILayout.BeginVertical(GUI.skin.box);
        GUILayout.Label(GuiUtils.GetTempContent(m_text));

        if (GUILayout.Button("Reset"))
            Restart();
        
        GUILayout.EndVertical();
        GUILayout.EndArea();
    }

    void Start()
    {
        // Measurement restarts one second after Start.
        Invoke(nameof(Restart), 1);
    }

    public void Restart()
    {
        m_startFrame = Time.renderedFrameCount;
        m_startTime = Time.realtimeSinceStartup;
    }

    void OnEnable()
    {
        UpdateChildren(true);
    }

    void OnDisable()
    {
        UpdateChildren(false);
    }

    void UpdateChildren(bool enabled)
    {
        // Remove children
        foreach (var child in transform.GetChildren().ToArray())
            child.gameObject.DestroyAuto();

        // Add new ones
        if (enabled && Mesh != null)
        {
            for (int i = 0; i < TotalCount; i++)
                SpawnInstance(i);
        }
    }

    void SpawnInstance(int i)
    {
        // With RowSize 100 and Distance 2, index 250 gives row 2, column 50, placed 100 right and
        // 4 below the parent.
        int row = i / RowSize;
        int col = i % RowSize;

        var instance = new GameObject("Cube")
        {
            hideFlags = HideFlags.DontSaveInBuild | HideFlags.DontSaveInEditor,
            transform =
            {
                position = transform.position + new Vector3(col * Distance, -row * Distance)
            }
        };

        instance.transform.SetParent(transform);

        var filter = instance.AddComponent<MeshFilter>();
        filter.sharedMesh = Mesh;

        var renderer = instance.AddComponent<MeshRenderer>();
        renderer.sharedMaterial = Material;

        var userColor = instance.AddComponent<UserColor>();
        // Red follows the column fraction and green follows the row over MaxRowCount.
        userColor.Color = new Color((float)col / RowSize, (float)row / MaxRowCount, 0, 1);
        userColor.Renderers = new[] { renderer };
    }
}
