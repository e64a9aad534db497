/*
 * Plain mutable struct grouping a ray's origin, direction and distance fields.
 */
using UnityEngine;

public struct RaycastData
{
    public Vector3 Origin;
    public Vector3 Direction;
    public float Distance;
}
