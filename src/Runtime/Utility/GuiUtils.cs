/*
 * Shared helpers for immediate-mode GUI: a lazily built transparent texture, a label-in-box style,
 * and a reused GUIContent that avoids an allocation per call.
 */
using UnityEngine;

namespace Rock
{
    public static class GuiUtils
    {
        private static GUIContent m_tmp = new GUIContent();
        private static Texture2D m_transparentTexture;

        public static Texture2D TransparentTexture
        {
            get
            {
                // Rebuilt whenever the cached reference compares as null. The texture is 1×1,
                // clear and has no mipmaps, and Apply uploads the pixel.
                if (m_transparentTexture == null)
                {
                    m_transparentTexture = new Texture2D(1, 1, TextureFormat.ARGB32, false);
                    m_transparentTexture.name = "Transparent Texture";
                    m_transparentTexture.SetPixel(0, 0, Color.clear);
                    m_transparentTexture.Apply();
                }

                return m_transparentTexture;
            }
        }

        public static readonly GUIStyle LabelBoxStyle = GetLabelBoxStyle();
        private static GUIStyle GetLabelBoxStyle()
        {
            // A copy of the skin's box style with a white background, label text color, centered
            // text, 1 pixel of bottom padding, no margin and no wrapping. It is built once during
            // type initialization.
            return new GUIStyle(GUI.skin.box)
            {
                normal = {
                    background = Texture2D.whiteTexture,
                    textColor = GUI.skin.label.normal.textColor
                },
                alignment = TextAnchor.MiddleCenter,
                padding = new RectOffset(0, 0, 0, 1),
                margin = new RectOffset(0, 0, 0, 0),
                wordWrap = false
            };
        }

        /// <summary>
        /// Get a temporary content object.
        /// </summary>
        public static GUIContent GetTempContent(string text)
        {
            // Each call returns the same instance and overwrites it, so the result must be used
            // before the next GetTempContent call. Every overload resets the image and the
            // tooltip, so no values carry over from an earlier call.
            m_tmp.text = text;
            m_tmp.image = null;
            m_tmp.tooltip = null;
            return m_tmp;
        }

        /// <summary>
        /// Get a temporary content object.
        /// </summary>
        public static GUIContent GetTempContent(string text, string tooltip)
        {
            m_tmp.text = text;
            m_tmp.image = null;
            m_tmp.tooltip = tooltip;
            return m_tmp;
        }

        /// <summary>
        /// Get a temporary content object.
        /// </summary>
        public static GUIContent GetTempContent(string text, string tooltip, Texture icon)
        {
            m_tmp.text = text;
            m_tmp.image = icon;
            m_tmp.tooltip = tooltip;
            return m_tmp;
        }
    }
}
