/*
 * Reads and writes a typed shader property by id, on either a MaterialPropertyBlock or a Material.
 */
using UnityEngine;

public interface IShaderPropertyHandler<T>
{
    T GetValue(MaterialPropertyBlock block, int id);
    void SetValue(MaterialPropertyBlock block, int id, T value);

    T GetValue(Material material, int id);
    void SetValue(Material material, int id, T value);
}
