/*
 * Lists five material property kinds: color, vector, float, range and texture.
 */
using System;

public enum MaterialPropertyType
{
    Color,
    Vector,
    Float,
    Range,
    Texture,
}
