// Stand-in for the Unity engine's UnityEngine.Matrix4x4: only the members that src/ calls.
using System;

namespace UnityEngine
{
    /// <summary>4x4 float matrix, column-major storage (m00, m10, m20, m30, m01, ...), column vectors.</summary>
    [Serializable]
    public struct Matrix4x4 : IEquatable<Matrix4x4>
    {
        // Field name is m[row][column]; declaration order is column by column as in Unity.
        public float m00;
        public float m10;
        public float m20;
        public float m30;
        public float m01;
        public float m11;
        public float m21;
        public float m31;
        public float m02;
        public float m12;
        public float m22;
        public float m32;
        public float m03;
        public float m13;
        public float m23;
        public float m33;

        public Matrix4x4(Vector4 column0, Vector4 column1, Vector4 column2, Vector4 column3)
        {
            m00 = column0.x; m10 = column0.y; m20 = column0.z; m30 = column0.w;
            m01 = column1.x; m11 = column1.y; m21 = column1.z; m31 = column1.w;
            m02 = column2.x; m12 = column2.y; m22 = column2.z; m32 = column2.w;
            m03 = column3.x; m13 = column3.y; m23 = column3.z; m33 = column3.w;
        }

        public static Matrix4x4 zero => new Matrix4x4();

        public static Matrix4x4 identity => new Matrix4x4(
            new Vector4(1f, 0f, 0f, 0f), new Vector4(0f, 1f, 0f, 0f), new Vector4(0f, 0f, 1f, 0f), new Vector4(0f, 0f, 0f, 1f));

        /// <summary>Element by column-major index (row + column * 4).</summary>
        public float this[int index]
        {
            get
            {
                switch (index)
                {
                    case 0: return m00;
                    case 1: return m10;
                    case 2: return m20;
                    case 3: return m30;
                    case 4: return m01;
                    case 5: return m11;
                    case 6: return m21;
                    case 7: return m31;
                    case 8: return m02;
                    case 9: return m12;
                    case 10: return m22;
                    case 11: return m32;
                    case 12: return m03;
                    case 13: return m13;
                    case 14: return m23;
                    case 15: return m33;
                    default: throw new IndexOutOfRangeException("Invalid matrix index " + index);
                }
            }
            set
            {
                switch (index)
                {
                    case 0: m00 = value; break;
                    case 1: m10 = value; break;
                    case 2: m20 = value; break;
                    case 3: m30 = value; break;
                    case 4: m01 = value; break;
                    case 5: m11 = value; break;
                    case 6: m21 = value; break;
                    case 7: m31 = value; break;
                    case 8: m02 = value; break;
                    case 9: m12 = value; break;
                    case 10: m22 = value; break;
                    case 11: m32 = value; break;
                    case 12: m03 = value; break;
                    case 13: m13 = value; break;
                    case 14: m23 = value; break;
                    case 15: m33 = value; break;
                    default: throw new IndexOutOfRangeException("Invalid matrix index " + index);
                }
            }
        }

        public float this[int row, int column]
        {
            get => this[row + column * 4];
            set => this[row + column * 4] = value;
        }

        public Vector4 GetColumn(int index) => new Vector4(this[0, index], this[1, index], this[2, index], this[3, index]);

        public Matrix4x4 inverse => Inverse(this);

        /// <summary>Scale of the matrix: the lengths of its three axis columns.</summary>
        public Vector3 lossyScale => new Vector3(Axis(0).magnitude, Axis(1).magnitude, Axis(2).magnitude);

        /// <summary>Rotation of the matrix, from its forward and up columns.</summary>
        public Quaternion rotation => Quaternion.LookRotation(Axis(2), Axis(1));

        private Vector3 Axis(int column) => new Vector3(this[0, column], this[1, column], this[2, column]);

        /// <summary>Translation, then rotation, then scale applied to a point: T * R * S.</summary>
        public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s)
        {
            Matrix4x4 m = Rotate(q);
            m.m00 *= s.x; m.m10 *= s.x; m.m20 *= s.x;
            m.m01 *= s.y; m.m11 *= s.y; m.m21 *= s.y;
            m.m02 *= s.z; m.m12 *= s.z; m.m22 *= s.z;
            m.m03 = pos.x;
            m.m13 = pos.y;
            m.m23 = pos.z;
            return m;
        }

        public static Matrix4x4 Scale(Vector3 vector)
        {
            Matrix4x4 m = identity;
            m.m00 = vector.x;
            m.m11 = vector.y;
            m.m22 = vector.z;
            return m;
        }

        /// <summary>Rotation matrix of the quaternion (normalized first).</summary>
        public static Matrix4x4 Rotate(Quaternion q)
        {
            // Unity's managed Matrix4x4.Rotate assumes a unit quaternion and uses q as given, so a
            // non-unit q gives a scaled matrix there. This stub normalizes q first, so Rotate, and
            // TRS through it, always yields a pure rotation.
            q = Quaternion.Normalize(q);
            float xx = q.x * q.x, yy = q.y * q.y, zz = q.z * q.z;
            float xy = q.x * q.y, xz = q.x * q.z, yz = q.y * q.z;
            float wx = q.w * q.x, wy = q.w * q.y, wz = q.w * q.z;
            Matrix4x4 m = identity;
            m.m00 = 1f - 2f * (yy + zz);
            m.m01 = 2f * (xy - wz);
            m.m02 = 2f * (xz + wy);
            m.m10 = 2f * (xy + wz);
            m.m11 = 1f - 2f * (xx + zz);
            m.m12 = 2f * (yz - wx);
            m.m20 = 2f * (xz - wy);
            m.m21 = 2f * (yz + wx);
            m.m22 = 1f - 2f * (xx + yy);
            return m;
        }

        /// <summary>General inverse by cofactors; the zero matrix when m is singular.</summary>
        public static Matrix4x4 Inverse(Matrix4x4 m)
        {
            Span<double> a = stackalloc double[16];
            for (int i = 0; i < 16; i++)
            {
                a[i] = m[i / 4, i % 4];
            }
            // a is row-major here: a[r * 4 + c].
            double s0 = a[0] * a[5] - a[4] * a[1];
            double s1 = a[0] * a[6] - a[4] * a[2];
            double s2 = a[0] * a[7] - a[4] * a[3];
            double s3 = a[1] * a[6] - a[5] * a[2];
            double s4 = a[1] * a[7] - a[5] * a[3];
            double s5 = a[2] * a[7] - a[6] * a[3];
            double c5 = a[10] * a[15] - a[14] * a[11];
            double c4 = a[9] * a[15] - a[13] * a[11];
            double c3 = a[9] * a[14] - a[13] * a[10];
            double c2 = a[8] * a[15] - a[12] * a[11];
            double c1 = a[8] * a[14] - a[12] * a[10];
            double c0 = a[8] * a[13] - a[12] * a[9];
            double det = s0 * c5 - s1 * c4 + s2 * c3 + s3 * c2 - s4 * c1 + s5 * c0;
            if (det == 0.0)
            {
                return zero;
            }
            double inv = 1.0 / det;
            Span<double> b = stackalloc double[16];
            b[0] = (a[5] * c5 - a[6] * c4 + a[7] * c3) * inv;
            b[1] = (-a[1] * c5 + a[2] * c4 - a[3] * c3) * inv;
            b[2] = (a[13] * s5 - a[14] * s4 + a[15] * s3) * inv;
            b[3] = (-a[9] * s5 + a[10] * s4 - a[11] * s3) * inv;
            b[4] = (-a[4] * c5 + a[6] * c2 - a[7] * c1) * inv;
            b[5] = (a[0] * c5 - a[2] * c2 + a[3] * c1) * inv;
            b[6] = (-a[12] * s5 + a[14] * s2 - a[15] * s1) * inv;
            b[7] = (a[8] * s5 - a[10] * s2 + a[11] * s1) * inv;
            b[8] = (a[4] * c4 - a[5] * c2 + a[7] * c0) * inv;
            b[9] = (-a[0] * c4 + a[1] * c2 - a[3] * c0) * inv;
            b[10] = (a[12] * s4 - a[13] * s2 + a[15] * s0) * inv;
            b[11] = (-a[8] * s4 + a[9] * s2 - a[11] * s0) * inv;
            b[12] = (-a[4] * c3 + a[5] * c1 - a[6] * c0) * inv;
            b[13] = (a[0] * c3 - a[1] * c1 + a[2] * c0) * inv;
            b[14] = (-a[12] * s3 + a[13] * s1 - a[14] * s0) * inv;
            b[15] = (a[8] * s3 - a[9] * s1 + a[10] * s0) * inv;
            Matrix4x4 result = new Matrix4x4();
            for (int i = 0; i < 16; i++)
            {
                result[i / 4, i % 4] = (float)b[i];
            }
            return result;
        }

        /// <summary>Transforms a position, with projective divide.</summary>
        public Vector3 MultiplyPoint(Vector3 point)
        {
            float x = m00 * point.x + m01 * point.y + m02 * point.z + m03;
            float y = m10 * point.x + m11 * point.y + m12 * point.z + m13;
            float z = m20 * point.x + m21 * point.y + m22 * point.z + m23;
            float w = m30 * point.x + m31 * point.y + m32 * point.z + m33;
            w = 1f / w;
            return new Vector3(x * w, y * w, z * w);
        }

        /// <summary>Transforms a position by the affine part only.</summary>
        public Vector3 MultiplyPoint3x4(Vector3 point)
        {
            return new Vector3(
                m00 * point.x + m01 * point.y + m02 * point.z + m03,
                m10 * point.x + m11 * point.y + m12 * point.z + m13,
                m20 * point.x + m21 * point.y + m22 * point.z + m23);
        }

        public static Matrix4x4 operator *(Matrix4x4 lhs, Matrix4x4 rhs)
        {
            Matrix4x4 result = new Matrix4x4();
            for (int row = 0; row < 4; row++)
            {
                for (int column = 0; column < 4; column++)
                {
                    result[row, column] = lhs[row, 0] * rhs[0, column] + lhs[row, 1] * rhs[1, column]
                        + lhs[row, 2] * rhs[2, column] + lhs[row, 3] * rhs[3, column];
                }
            }
            return result;
        }

        public bool Equals(Matrix4x4 other)
        {
            return GetColumn(0).Equals(other.GetColumn(0)) && GetColumn(1).Equals(other.GetColumn(1))
                && GetColumn(2).Equals(other.GetColumn(2)) && GetColumn(3).Equals(other.GetColumn(3));
        }

        public override bool Equals(object other) => other is Matrix4x4 m && Equals(m);

        public override int GetHashCode()
        {
            return GetColumn(0).GetHashCode() ^ (GetColumn(1).GetHashCode() << 2) ^ (GetColumn(2).GetHashCode() >> 2) ^ (GetColumn(3).GetHashCode() >> 1);
        }
    }
}
