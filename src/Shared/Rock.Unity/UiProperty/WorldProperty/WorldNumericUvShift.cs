using System.Collections.Generic;

using UnityEngine;

using Rock;
using Rock.Unity;

/// <summary>
/// Moves texture on renderer material based on the value of self numeric game property.
/// 
/// This script allows to set local position of an object based on the value of 
/// float property it is bound to.
/// </summary>
[ReadOnlyUiProperty]
[SelectionBase]
[ExecuteAlways]
public class WorldNumericUvShift : NumericUiProperty
{
    #region Configuration

    /// <summary>
    /// <see cref="Renderer"/> which material will be modified with this script.
    /// </summary>
    [NotNull]
    [SerializeField]
    private Renderer m_renderer;

    /// <summary>
    /// List of texture names within the shader.
    /// </summary>
    [NotNull]
    [SerializeField]
    private string[] m_textureNames = new string[] { "_MainTex" };

    /// <summary>
    /// A local axis of an object
    /// 0: X, 1: Y
    /// </summary>
    [SerializeField]
    [Tooltip("The UV axis to shift, 0: X, 1: Y")]
    private int m_uvAxis;

    /// <summary>
    /// Position when game property equals zero.
    /// </summary>
    [SerializeField]
    [Tooltip("Texture offset when value is zero")]
    private float m_zeroPoint;

    /// <summary>
    /// Position game property equals one.
    /// </summary>
    [SerializeField]
    [Tooltip("Texture offset when value is one")]
    private float m_onePoint = 1f;

    #endregion

    /// <summary>
    /// <see cref="Renderer"/> component which material will be modified with this script.
    /// </summary>
    public Renderer Renderer
    {
        get => m_renderer;
        set => m_renderer = value;
    }

    /// <summary>
    /// List of texture names within the shader.
    /// </summary>
    public ArrayReader<string> TextureNames
    {
        get => (ArrayReader<string>)m_textureNames;
        set
        {
            m_textureNames = value.ToArray();
            UpdatePropertyIDs();
        }
    }

    /// <summary>
    /// A local axis of an object.
    /// 0: X, 1: Y
    /// </summary>
    public int UVAxis
    {
        get => m_uvAxis;
        set => m_uvAxis = value;
    }

    /// <summary>
    /// Texture offset when game property equals zero.
    /// </summary>
    public float ZeroPoint
    {
        get => m_zeroPoint;
        set => m_zeroPoint = value;
    }

    /// <summary>
    /// Texture offset when game property equals one.
    /// </summary>
    public float OnePoint
    {
        get => m_onePoint;
        set => m_onePoint = value;
    }

    #region NumericUiProperty Implementation

    [Slider(-1f, 1f)]
    public float Preview
    {
        get => Value.AsFloat;
        set => Bind(value);
    }

    [Display]
    public float TextureOffset => Mathf.LerpUnclamped(ZeroPoint, OnePoint, Value.AsFloat);

    #endregion
    #region Unity messages

    private void Validate() =>
        UpdatePropertyIDs();

    private void Awake() =>
        UpdatePropertyIDs();

    #endregion

    /// <inheritdoc/>
    protected override void UpdateDisplay()
    {
        if (Application.isPlaying)
        {
            foreach (var id in m_texturePropertyIds)
            {
                Vector2 offset = default;
                offset[m_uvAxis] = Mathf.LerpUnclamped(ZeroPoint, OnePoint, Value.AsFloat);

                m_renderer.material.SetTextureOffset(id, offset);
            }
        }
        else
        {
            if (m_previewBlock == null)
                m_previewBlock = new MaterialPropertyBlock();
            m_renderer.GetPropertyBlock(m_previewBlock, 0);

            foreach (var name in m_textureNames)
            {
                Vector2 offset = default;
                offset[m_uvAxis] = Mathf.LerpUnclamped(ZeroPoint, OnePoint, Value.AsFloat);

                m_previewBlock.SetVector(name + "_ST", new Vector4(1f, 1f, offset.x, offset.y));
            }
            m_renderer.SetPropertyBlock(m_previewBlock, 0);
        }
    }

    /// <summary>
    /// Updates cache texture id cache if <see cref="m_textureNames"/> changes.
    /// </summary>
    private void UpdatePropertyIDs()
    {
        if (m_texturePropertyIds == null || m_texturePropertyIds.Length != m_textureNames.Length)
        {
            m_texturePropertyIds = new int[m_textureNames.Length];
        }

        for (int i = 0; i < m_textureNames.Length; i++)
        {
            m_texturePropertyIds[i] = Shader.PropertyToID(m_textureNames[i]);
        }
    }

    #region Internal data

    private int[] m_texturePropertyIds;

    private MaterialPropertyBlock m_previewBlock;

    #endregion
}
