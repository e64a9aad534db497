/*
 * Exposes an Animator to callers through one read-only property.
 */
using UnityEngine;

public interface IAnimatorProvider
{
    Animator Animator { get; }
}
