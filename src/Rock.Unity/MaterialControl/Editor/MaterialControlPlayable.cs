/*
 * Per-clip behaviour holding the vector value that the mixer weights.
 */
using System;
using UnityEngine;
using UnityEngine.Playables;

[Serializable]
public class MaterialControlPlayable : PlayableBehaviour
{
	public Vector4 Value;
}
