/*
 * There are five IShaderPropertyHandler implementations, one per value type: matrix array, matrix,
 * texture, vector array and vector. Each forwards gets and sets by shader property id to the
 * matching typed call on a MaterialPropertyBlock or a Material. They hold no state, so any
 * instance, including default, behaves the same. The block overloads only affect renderers that
 * are given that block. The material overloads change the material itself, and so change every
 * renderer that shares it.
 */
using UnityEngine;
/// <summary>
/// This handler is for Matrix4x4 arrays and uses the GetMatrixArray and SetMatrixArray calls.
/// </summary>
public struct ShaderPropertyMatrixArrayHandler : IShaderPropertyHandler<Matrix4x4[]>
{
    public Matrix4x4[] GetValue(MaterialPropertyBlock block, int id)
    {
        return block.GetMatrixArray(id);
    }

    public void SetValue(MaterialPropertyBlock block, int id, Matrix4x4[] value)
    {
        block.SetMatrixArray(id, value);
    }

    public Matrix4x4[] GetValue(Material material, int id)
    {
        return material.GetMatrixArray(id);
    }

    public void SetValue(Material material, int id, Matrix4x4[] value)
    {
        material.SetMatrixArray(id, value);
    }
}
/// <summary>
/// This handler is for a single Matrix4x4.
/// </summary>
public struct ShaderPropertyMatrixHandler : IShaderPropertyHandler<Matrix4x4>
{
    public Matrix4x4 GetValue(MaterialPropertyBlock block, int id)
    {
        return block.GetMatrix(id);
    }

    public void SetValue(MaterialPropertyBlock block, int id, Matrix4x4 value)
    {
        block.SetMatrix(id, value);
    }

    public Matrix4x4 GetValue(Material material, int id)
    {
        return material.GetMatrix(id);
    }

    public void SetValue(Material material, int id, Matrix4x4 value)
    {
        material.SetMatrix(id, value);
    }
}
/// <summary>
/// This handler is for Texture references.
/// </summary>
public struct ShaderPropertyTextureHandler : IShaderPropertyHandler<Texture>
{
    public Texture GetValue(MaterialPropertyBlock block, int id)
    {
        return block.GetTexture(id);
    }

    public void SetValue(MaterialPropertyBlock block, int id, Texture value)
    {
        block.SetTexture(id, value);
    }

    public Texture GetValue(Material material, int id)
    {
        return material.GetTexture(id);
    }

    public void SetValue(Material material, int id, Texture value)
    {
        material.SetTexture(id, value);
    }
}
/// <summary>
/// This handler is for Vector4 arrays and uses the GetVectorArray and SetVectorArray calls.
/// </summary>
public struct ShaderPropertyVectorArrayHandler : IShaderPropertyHandler<Vector4[]>
{
    public Vector4[] GetValue(MaterialPropertyBlock block, int id)
    {
        return block.GetVectorArray(id);
    }

    public void SetValue(MaterialPropertyBlock block, int id, Vector4[] value)
    {
        block.SetVectorArray(id, value);
    }

    public Vector4[] GetValue(Material material, int id)
    {
        return material.GetVectorArray(id);
    }

    public void SetValue(Material material, int id, Vector4[] value)
    {
        material.SetVectorArray(id, value);
    }
}
/// <summary>
/// This handler is for a single Vector4.
/// </summary>
public struct ShaderPropertyVectorHandler : IShaderPropertyHandler<Vector4>
{
    public Vector4 GetValue(MaterialPropertyBlock block, int id)
    {
        return block.GetVector(id);
    }

    public void SetValue(MaterialPropertyBlock block, int id, Vector4 value)
    {
        block.SetVector(id, value);
    }

    public Vector4 GetValue(Material material, int id)
    {
        return material.GetVector(id);
    }

    public void SetValue(Material material, int id, Vector4 value)
    {
        material.SetVector(id, value);
    }
}
