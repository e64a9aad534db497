/*
 * Timeline mixer that drives one shader property on the Material bound to the track. On the first
 * frame with a bound material it records the current value. Each frame it writes the weight-scaled
 * sum of inputs with positive weight, or the recorded value when no input has weight. On destroy
 * it restores the recorded value outside play mode, or in play mode when PostPlaybackRevert is
 * set. Scalars are read into all four components and written from x.
 */
using System;
using UnityEngine;
using UnityEngine.Playables;
using Rock;

[Serializable]
public class MaterialControlMixer : PlayableBehaviour, ISerializationCallbackReceiver
{
	[Tooltip("Shader property name")]
	public string PropertyName;

	[Tooltip("Property is scalar: float, range, int, enum")]
	public bool IsScalar;

	[Tooltip("Revert property to original value when playback finishes")]
	public bool PostPlaybackRevert;

	/// <summary>
	/// Set from PropertyName after deserialization.
	/// </summary>
	private int m_id = -1;
	private Material m_material;
	private Vector4 m_originalValue;

	public override void OnPlayableDestroy(Playable playable)
	{
		if(m_material != null)
		{
			if(PostPlaybackRevert || !Application.isPlaying)
			{
				SetValue(m_material, m_originalValue);
			}
		}
	}

	public override void ProcessFrame(Playable playable, FrameData info, object playerData)
	{
		if(string.IsNullOrEmpty(PropertyName))
			return;

		if(m_material == null)
		{
			// The track binding arrives as playerData; a non-Material leaves this null, and the
			// next frame tries again.
			m_material         = playerData as Material;
			m_originalValue    = (m_material != null ? GetValue(m_material) : default(Vector4));
		}

		if(m_material != null)
		{
			Vector4 desiredValue = Vector4.zero;

			float totalWeight = 0f;
			{
				int inputCount = playable.GetInputCount();

				for(int i = 0; i < inputCount; i++)
				{
					float playableWeight = playable.GetInputWeight(i);
					if(playableWeight > 0)
					{
						var inputPlayable = (ScriptPlayable<MaterialControlPlayable>) playable.GetInput(i);
						var clipInput     = inputPlayable.GetBehaviour();

						// The sum is not divided by totalWeight: one clip with value 4 at weight
						// 0.5 writes 2, and weights 0.5 and 0.25 on values 2 and 4 write 2.
						desiredValue += clipInput.Value*playableWeight;
						totalWeight  += playableWeight;
					}
				}
			}

			SetValue(m_material, totalWeight > 0 ? desiredValue : m_originalValue);
		}
	}

	public Vector4 GetValue(Material material)
	{
		if(!IsScalar)
		{
			return material.GetVector(m_id);
		}
		else
		{
			// Example: a float of 0.3 becomes (0.3, 0.3, 0.3, 0.3).
			return material.GetFloat(m_id)*Vector4.one;
		}
	}

	private void SetValue(Material material, Vector4 value)
	{
		using(new KeepClean(material))
		{
			if(IsScalar)
			{
				material.SetFloat(m_id, value.x);
			}
			else
			{
				material.SetVector(m_id, value);
			}
		}
	}

	void ISerializationCallbackReceiver.OnAfterDeserialize()
	{
		m_id = Shader.PropertyToID(PropertyName);
	}

	void ISerializationCallbackReceiver.OnBeforeSerialize()
	{
	}
}
