/*
 * Tints a set of renderers with one color through a shared MaterialPropertyBlock that sets
 * "_Color", leaving their materials untouched, and clears the block while the component is
 * inactive. Color and renderer changes, enable and disable, inspector edits and loading all route
 * through UpdateState; Save and Load persist only the color.
 */
using UnityEngine;

[ExecuteInEditMode]
public class UserColor : MonoBehaviour, IPersistentBehaviour<DataUserColor>
{
    [SerializeField] private Color m_color = Color.yellow;
    [SerializeField] private Renderer[] m_renderers;

    private MaterialPropertyBlock m_block;

    public Color Color
    {
        get => m_color;
        set
        {
            m_color = value;

            UpdateState();
        }
    }
    public Renderer[] Renderers
    {
        get => m_renderers;
        set
        {
            // Old renderers have their block cleared before the array is replaced, so renderers
            // dropped from the list do not keep the tint.
            foreach (Renderer existingRenderer in m_renderers ?? EmptyArray<Renderer>.Value)
            {
                if (existingRenderer != null)
                {
                    existingRenderer.SetPropertyBlock(null);
                }
            }

            m_renderers = value;

            UpdateState();
        }
    }

    private void OnEnable()
    {
        UpdateState();
    }

    private void OnDisable()
    {
        UpdateState();
    }

#pragma warning disable IDE0051
    private void OnValidate()
    {
        if (this.IsPersistent())
        {
            return;
        }

        UpdateState();
    }
#pragma warning restore

    private void UpdateState()
    {
        int rendererCount = m_renderers != null ? m_renderers.Length : 0;

        m_block ??= new MaterialPropertyBlock();

        for (int i = 0; i < rendererCount; i++)
        {
            UpdateMaterial(m_renderers[i]);
        }
    }

    private void UpdateMaterial(Renderer renderer)
    {
        if (renderer != null)
        {
            // OnDisable also calls UpdateState; isActiveAndEnabled is then false, so each
            // renderer's block is cleared instead of tinted.
            if (!isActiveAndEnabled)
            {
                renderer.SetPropertyBlock(null);

                return;
            }

            // The renderer's existing block is read first so its other properties are kept and
            // only _Color is overwritten.
            renderer.GetPropertyBlock(m_block);

            m_block.SetColor("_Color", m_color);

            renderer.SetPropertyBlock(m_block);
        }
    }

    public void Load(DataUserColor data)
    {
        m_color = data.Color;

        UpdateState();
    }

    public void Save(DataUserColor data)
    {
        data.Color = m_color;
    }
}
