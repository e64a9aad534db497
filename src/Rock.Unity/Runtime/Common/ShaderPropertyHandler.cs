/*
 * Four struct handlers, for Color, float[], float and int, implement IShaderPropertyHandler<T>.
 * Each one forwards every get or set to the matching MaterialPropertyBlock or Material call with
 * the given property id, so generic code can read and write one property type without branching on
 * it.
 */
using UnityEngine;

/// <summary>
/// Block calls affect only renderers the block is applied to; Material calls change the material
/// for every renderer sharing it.
/// </summary>
public struct ShaderPropertyColorHandler : IShaderPropertyHandler<Color>
{
	/// <summary>
	/// id is a shader property id, such as one returned by Shader.PropertyToID.
	/// </summary>
	public Color GetValue(MaterialPropertyBlock block, int id)
	{
		return block.GetColor(id);
	}

	public void SetValue(MaterialPropertyBlock block, int id, Color value)
	{
		block.SetColor(id, value);
	}

	public Color GetValue(Material material, int id)
	{
		return material.GetColor(id);
	}

	public void SetValue(Material material, int id, Color value)
	{
		material.SetColor(id, value);
	}
}

public struct ShaderPropertyFloatArrayHandler : IShaderPropertyHandler<float[]>
{
	public float[] GetValue(MaterialPropertyBlock block, int id)
	{
		return block.GetFloatArray(id);
	}

	public void SetValue(MaterialPropertyBlock block, int id, float[] value)
	{
		block.SetFloatArray(id, value);
	}

	public float[] GetValue(Material material, int id)
	{
		return material.GetFloatArray(id);
	}

	public void SetValue(Material material, int id, float[] value)
	{
		material.SetFloatArray(id, value);
	}
}

public struct ShaderPropertyFloatHandler : IShaderPropertyHandler<float>
{
	public float GetValue(MaterialPropertyBlock block, int id)
	{
		return block.GetFloat(id);
	}

	public void SetValue(MaterialPropertyBlock block, int id, float value)
	{
		block.SetFloat(id, value);
	}

	public float GetValue(Material material, int id)
	{
		return material.GetFloat(id);
	}

	public void SetValue(Material material, int id, float value)
	{
		material.SetFloat(id, value);
	}
}

public struct ShaderPropertyIntegerHandler : IShaderPropertyHandler<int>
{
	public int GetValue(MaterialPropertyBlock block, int id)
	{
		return block.GetInteger(id);
	}

	public void SetValue(MaterialPropertyBlock block, int id, int value)
	{
		block.SetInteger(id, value);
	}

	public int GetValue(Material material, int id)
	{
		return material.GetInteger(id);
	}

	public void SetValue(Material material, int id, int value)
	{
		material.SetInteger(id, value);
	}
}
