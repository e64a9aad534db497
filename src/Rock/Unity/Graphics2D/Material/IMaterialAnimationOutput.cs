/*
 * Applies its output values to a supplied MaterialPropertyBlock.
 */
using UnityEngine;

public interface IMaterialAnimationOutput
{
    void Apply(MaterialPropertyBlock block);
}
