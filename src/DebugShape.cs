using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;

/// <summary>
/// Debug mesh rendering. It uses gameobject transform, extra rotation and size to render
/// the mesh with the solid material.
/// </summary>
[ExecuteAlways]
public class DebugShape : MonoBehaviour
{
    /// <summary>
    /// Shape for debug category, generally grouping shape together for toggle by dev node
    /// </summary>
    [SerializeField, Tooltip("Debug shape category, when not empty, shape can be toggled through dev screen")]
    private string m_category;
    /// <summary>
    /// Shape for debug category, generally grouping shape together for toggle by dev node
    /// </summary>
    public string Category => m_category;

    /// <summary>
    /// Mesh to render
    /// </summary>
    [SerializeField, FormerlySerializedAs("Mesh"), Tooltip("Mesh to render")]
    private Mesh m_mesh;
    /// <summary>
    /// Material for rendering in Solid mode
    /// </summary>
    [SerializeField, FormerlySerializedAs("SolidMaterial"), Tooltip("Material for rendering in Solid mode")]
    private Material m_solidMaterial;
    /// <summary>
    /// Removes scaling and rotation defined by transform
    /// </summary>
    [SerializeField, FormerlySerializedAs("Descale"), Tooltip("Removes scaling and rotation defined by transform")]
    private bool m_descale;
    /// <summary>
    /// Color of the mesh
    /// </summary>
    [SerializeField, ColorUsage(false, true), FormerlySerializedAs("Color")]
    private Color m_color = Color.magenta;
    /// <summary>
    /// Uniform size of the object
    /// </summary>
    [SerializeField, FormerlySerializedAs("Size"), Tooltip("Size of the object, sphere diameter, cube edge length, cylinder height and diameter")]
    private float m_size = 1;
    /// <summary>
    /// Extra rotation in addition to GameObject rotation
    /// </summary>
    [SerializeField, FormerlySerializedAs("Rotation"), Tooltip("Extra rotation")]
    private Vector3 m_rotation = Vector3.zero;
    /// <summary>
    /// Getter for matrix (mainly for editor renderer)
    /// </summary>
    public Matrix4x4 Matrix
    {
        get
        {
            if (m_descale)
            {
                // Only the position is taken from the transform; its rotation and scale, including
                // inherited ones, are ignored.
                return Matrix4x4.TRS(transform.position, Quaternion.Euler(m_rotation), Vector3.one * m_size);
            }
            else
            {
                // Matrices apply right to left: size first, then the extra rotation in local
                // space, then the transform.
                return transform.localToWorldMatrix * Matrix4x4.Rotate(Quaternion.Euler(m_rotation)) * Matrix4x4.Scale(Vector3.one * m_size);
            }
        }
        
    }

    private MaterialPropertyBlock m_block;

    /// <summary>
    /// This set is shared by all shapes and is created on the first enable. Because of
    /// ExecuteAlways, it also holds shapes enabled in edit mode.
    /// </summary>
    private static HashSet<DebugShape> m_shapes;

    public static HashSetReader<DebugShape> Shapes => m_shapes;

    private void OnEnable() => (m_shapes ??= new HashSet<DebugShape>()).Add(this);
    private void OnDisable() => m_shapes?.Remove(this);


    public void Render(Camera camera = null)
    {
        if (m_mesh != null)
        {
            // The block is reused across calls, and the color is set each time. The material's
            // shader must expose _BaseColor.
            m_block ??= new MaterialPropertyBlock();
            m_block.SetColor("_BaseColor", m_color);
            // DrawMesh draws for one frame only, so Render must be called every frame. A null
            // camera draws in all cameras.
            Graphics.DrawMesh(m_mesh, Matrix, m_solidMaterial, 0, camera, 0, m_block);
        }
    }
}
