// Stand-in for the Unity engine's UnityEngine.Rect: only the members that src/ calls.
using System;

namespace UnityEngine
{
    /// <summary>2D rectangle given by position (x, y of the min corner) and size.</summary>
    [Serializable]
    public struct Rect : IEquatable<Rect>
    {
        private float m_XMin;
        private float m_YMin;
        private float m_Width;
        private float m_Height;

        public Rect(float x, float y, float width, float height)
        {
            m_XMin = x;
            m_YMin = y;
            m_Width = width;
            m_Height = height;
        }

        public Rect(Vector2 position, Vector2 size)
        {
            m_XMin = position.x;
            m_YMin = position.y;
            m_Width = size.x;
            m_Height = size.y;
        }

        public float x => m_XMin;

        public float y => m_YMin;

        public float width => m_Width;

        public float height => m_Height;

        public Vector2 position => new Vector2(m_XMin, m_YMin);

        public Vector2 size => new Vector2(m_Width, m_Height);

        public Vector2 min
        {
            get => new Vector2(xMin, yMin);
            set
            {
                m_Width = xMax - value.x;
                m_Height = yMax - value.y;
                m_XMin = value.x;
                m_YMin = value.y;
            }
        }

        public Vector2 max
        {
            get => new Vector2(xMax, yMax);
            set
            {
                m_Width = value.x - m_XMin;
                m_Height = value.y - m_YMin;
            }
        }

        public Vector2 center => new Vector2(m_XMin + m_Width * 0.5f, m_YMin + m_Height * 0.5f);

        /// <summary>
        /// Gives the smaller edge even for a negative width, unlike Unity, where xMin is the stored
        /// x and xMax is x + width: for Rect(10, 0, -4, 1) this stub gives xMin 6 and xMax 10, and
        /// Unity gives 10 and 6. The min getter and setter follow this.
        /// </summary>
        public float xMin => Math.Min(m_XMin, m_XMin + m_Width);
        public float xMax => Math.Max(m_XMin, m_XMin + m_Width);
        public float yMin => Math.Min(m_YMin, m_YMin + m_Height);
        public float yMax => Math.Max(m_YMin, m_YMin + m_Height);

        public static bool operator ==(Rect lhs, Rect rhs)
        {
            return lhs.m_XMin == rhs.m_XMin && lhs.m_YMin == rhs.m_YMin && lhs.m_Width == rhs.m_Width && lhs.m_Height == rhs.m_Height;
        }

        public static bool operator !=(Rect lhs, Rect rhs) => !(lhs == rhs);

        public bool Equals(Rect other)
        {
            return m_XMin.Equals(other.m_XMin) && m_YMin.Equals(other.m_YMin) && m_Width.Equals(other.m_Width) && m_Height.Equals(other.m_Height);
        }

        public override bool Equals(object other) => other is Rect r && Equals(r);
        public override int GetHashCode() => m_XMin.GetHashCode() ^ (m_Width.GetHashCode() << 2) ^ (m_YMin.GetHashCode() >> 2) ^ (m_Height.GetHashCode() >> 1);
    }
}
