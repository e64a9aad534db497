/*
 * Exposes a read-only Unity Material through a single property getter.
 */
using UnityEngine;

public interface IMaterialSource
{
    Material Material { get; }
}
