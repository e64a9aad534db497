/*
 * Immediate-mode GUI helpers that draw GL line segments clipped to the current clip group.
 * BeginClipGroup stores the outer clip rectangle in a token, and disposing the token restores it.
 * DrawLine clips each segment with the Liang–Barsky tests in clip_test and
 * segment_rect_intersection. A default Rect as the clip means no clipping.
 */
using System;
using UnityEngine;

namespace Rock
{
    public class GUIHelper
    {
        /// <summary>
        /// Uses coordinates local to the current group; default(Rect) disables clipping.
        /// </summary>
        protected static Rect m_clipRect;

        public static GroupToken BeginClipGroup(Rect position)
        {
            GroupToken token = new GroupToken(m_clipRect);
            // GUI.BeginGroup makes later coordinates relative to position, so the clip rectangle
            // starts at the origin.
            m_clipRect = new Rect(0, 0, position.width, position.height);
            GUI.BeginGroup(position);
            return token;
        }

        #region Lines
        protected static Material m_lineMaterial;

        /// <summary>
        /// Returns false outside Repaint events. Callers must only emit vertices and call EndLines
        /// after a true result.
        /// </summary>
        public static bool BeginLines(Color color)
        {
            if (Event.current == null || Event.current.type != EventType.Repaint)
            {
                return false;
            }

            if (m_lineMaterial == null)
            {
                // Built once and then reused; the hide flags keep it out of the hierarchy and out
                // of saved scenes.
                m_lineMaterial = new Material(Shader.Find("UI/Line"));
                m_lineMaterial.hideFlags = HideFlags.HideAndDontSave;
            }

            m_lineMaterial.SetPass(0);
            GL.Begin(GL.LINES);
            GL.Color(color);
            return true;
        }

        public static void EndLines()
        {
            GL.End();
        }
        public static void DrawLine(Vector2 pointA, Vector2 pointB)
        {
            // Must be called between BeginLines and EndLines; a segment that is fully outside the
            // clip is skipped.
            if (m_clipRect == default(Rect) || segment_rect_intersection(m_clipRect, ref pointA, ref pointB))
            {
                GL.Vertex3(pointA.x, pointA.y, 0);
                GL.Vertex3(pointB.x, pointB.y, 0);
            }
        }

        /// <summary>
        /// Draw a single line.
        /// </summary>
        public static void DrawLine(Vector2 pointA, Vector2 pointB, Color color)
        {
            if (Event.current == null || Event.current.type != EventType.Repaint)
            {
                return;
            }

            if (m_clipRect != default(Rect) && !segment_rect_intersection(m_clipRect, ref pointA, ref pointB))
            {
                return;
            }

            // Each call opens and closes its own GL batch, so this overload suits a single line.
            BeginLines(color);
            GL.Vertex3(pointA.x, pointA.y, 0);
            GL.Vertex3(pointB.x, pointB.y, 0);
            EndLines();
        }
        #endregion
        #region Intersection

        /// <summary>
        /// Handles one rectangle edge. p is the direction along the edge normal and q is the
        /// distance inside it. When p &lt; 0 the segment enters, and the entry parameter can raise
        /// u1. When p &gt; 0 the segment leaves, and the exit parameter can lower u2. When p == 0
        /// the segment is parallel, and it is rejected only if q &lt; 0. Rejection happens once the
        /// range would be empty.
        /// </summary>
        protected static bool clip_test(float p, float q, ref float u1, ref float u2)
        {
            bool retVal = true;

            if (p < 0.0)
            {
                float r = q / p;

                if (r > u2)
                {
                    retVal = false;
                }
                else if (r > u1)
                {
                    u1 = r;
                }
            }
            else
            {
                if (p > 0.0)
                {
                    float r = q / p;

                    if (r < u1)
                    {
                        retVal = false;
                    }
                    else if (r < u2)
                    {
                        u2 = r;
                    }
                }
                else
                {
                    if (q < 0.0)
                    {
                        retVal = false;
                    }
                }
            }

            return retVal;
        }

        protected static bool segment_rect_intersection(Rect bounds, ref Vector2 p1, ref Vector2 p2)
        {
            // For example, clip (-5,5)→(5,5) to the rectangle 0..10. The first test gives r =
            // -5/-10 = 0.5, so u1 becomes 0.5. The other tests pass, and p1 moves to (0,5).
            float u1 = 0, u2 = 1;
            float dx = p2.x - p1.x;

            if (clip_test(-dx, p1.x - bounds.xMin, ref u1, ref u2))
            {
                if (clip_test(dx, bounds.xMax - p1.x, ref u1, ref u2))
                {
                    float dy = p2.y - p1.y;

                    if (clip_test(-dy, p1.y - bounds.yMin, ref u1, ref u2))
                    {
                        if (clip_test(dy, bounds.yMax - p1.y, ref u1, ref u2))
                        {
                            // p2 is updated first because it is computed from the unmoved p1.
                            if (u2 < 1.0)
                            {
                                p2.x = p1.x + u2 * dx;
                                p2.y = p1.y + u2 * dy;
                            }

                            if (u1 > 0.0)
                            {
                                p1.x += u1 * dx;
                                p1.y += u1 * dy;
                            }

                            return true;
                        }
                    }
                }
            }

            return false;
        }
        #endregion

        public struct GroupToken : IDisposable
        {
            private Rect m_previousRect;

            public GroupToken(Rect previousRect)
            {
                m_previousRect = previousRect;
            }

            /// <summary>
            /// Ends the group and restores the clip rectangle that was saved when the group began.
            /// </summary>
            public void Dispose()
            {
                GUI.EndGroup();
                GUIHelper.m_clipRect = m_previousRect;
            }
        }
    }
}
