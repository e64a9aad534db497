/*
 * Stores a rotation restricted to a signed principal axis and a multiple of 90 degrees in five
 * bits of one byte. Packing picks the largest axis component and rounds the angle to quarter
 * turns; unpacking rebuilds the axis and angle, and the implicit conversion turns them back into a
 * Quaternion.
 */
using System;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using UnityEngine;

namespace UnityEngine
{
    [Serializable]
    public struct CompressedQuaternionI
    {
        public byte PackedValue;
        
        public Vector3I Axis
        {
            get
            {
                UnpackAxis(PackedValue, out Vector3I axis);
                return axis;
            }
            
            set
            {
                // Masking with ~0b111 keeps the angle bits while replacing axis and sign.
                PackedValue = (byte)(PackAxis(value.x, value.y, value.z) | (PackedValue & ~0b111)); 
            }
        }
        
        public float Angle
        {
            get => UnpackAngle(PackedValue >> 3);
            // Example: 3.0 rad divided by π/2 is about 1.91, which rounds to 2, is stored in bits
            // 3-4 and reads back as π.
            set => PackedValue = (byte)((PackedValue & 0b00000111) | PackAngle(value) << 3); 
        }
        
        /// <summary>
        /// Bits above bit 4 are dropped.
        /// </summary>
        public CompressedQuaternionI(byte packedValue) => PackedValue = (byte)(packedValue & 0b00011111);
        
        public CompressedQuaternionI(Quaternion q)
        {
            q.Decompose(out float angleDeg, out Vector3 axis);
            // Decompose yields degrees, which are converted to radians for Pack.
            PackedValue = Pack(axis, angleDeg * Mathf.Deg2Rad);
        }
        
        public CompressedQuaternionI(Vector3I axis, float angleRad)
        {
            PackedValue = Pack(axis, angleRad);
        }

        static int PackAngle(float angleRad) => MathUtil.Mod(Mathf.RoundToInt(angleRad / (Mathf.PI * 0.5f)), 4);
        static float UnpackAngle(int packedBits) => (packedBits & 0b00000011) * (Mathf.PI * 0.5f);

        static int PackAxis(float x, float y, float z)
        {
            float xAbs = Math.Abs(x);
            float yAbs = Math.Abs(y);
            float zAbs = Math.Abs(z);

            // Strict comparisons mean ties fall through to Z: (1, 1, 0) has no strict winner and
            // packs as Z with a clear sign bit, value 2.
            if (xAbs > yAbs && xAbs > zAbs)
            {
                // Bit 2 is set for a positive component; zero or negative leaves it clear.
                return x > 0.0f ? 4 : 0;
            }
            
            if (yAbs > xAbs && yAbs > zAbs)
            {
                return 1 + (y > 0.0f ? 4 : 0);
            }

            return 2 + (z > 0.0f ? 4 : 0);
        }
        
        static void UnpackAxis(int packedBits, out Vector3I axis)
        {
            int  axisBits = packedBits & 0b00000011;
            // Maps sign bit 0 to -1 and 1 to +1; for example 0b101 unpacks as +Y.
            int dotSign = ((packedBits >> 2) & 1) * 2 - 1;

            switch (axisBits)
            {
                case 0:
                    axis = dotSign * Vector3I.UnitX;
                    break;
                case 1:
                    axis = dotSign * Vector3I.UnitY;
                    break;
                // Axis value 3 is never packed but reads as Z.
                default:
                    axis = dotSign * Vector3I.UnitZ;
                    break;
            }
        }

        // bits 0-1: axis, bit 2: sign, bits 3-4: angle
        public static byte Pack(Vector3 axis, float angleRad) => (byte)(PackAxis(axis.x, axis.y, axis.z) | (PackAngle(angleRad) << 3));
        public static explicit operator CompressedQuaternionI(Quaternion q) => new (q);
        public static implicit operator Quaternion(CompressedQuaternionI q) => Quaternion.AngleAxis(q.Angle * Mathf.Rad2Deg, q.Axis);
    }
}
