/*
 * Field-only PropertyAttribute storing a BitCount. The parameterless constructor leaves it at 0,
 * and the other constructor stores the count it is given.
 */
using System;
using UnityEngine;

namespace Rock.Unity
{
    [AttributeUsage(AttributeTargets.Field)]
    public class BitFieldAttribute : PropertyAttribute
    {
        public int BitCount;

        public BitFieldAttribute()
        {
            BitCount = 0;
        }

        public BitFieldAttribute(int bitCount)
        {
            BitCount = bitCount;
        }
    }
}
