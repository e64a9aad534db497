/*
 * Caches pixel arrays per texture for one mip level and rotation. Update clears everything when
 * either setting changes; otherwise it rebuilds only when a texture in the input is missing.
 * Rebuild keeps cached entries, reads the missing ones and drops textures that are no longer in
 * the input.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Linq;

public class PixelCache : Dictionary<Texture2D, PixelData>
{
    static readonly Func<Texture2D, Texture2D> m_defaultFunc = s => s;



    int m_mipLevel;
    int m_rotation;

    public int MipLevel => m_mipLevel;
    public int Rotation => m_rotation;



    public void Update(Texture2D[] textures, int mipLevel, int rotation = 0) => Update(textures, m_defaultFunc, mipLevel, rotation);

    public void Update<T>(T[] data, Func<T, Texture2D> selector, int mipLevel, int rotation = 0)
    {
        rotation = rotation.Mod(4);
        // Mip and rotation start at 0, so a first call with those values reaches the else branch,
        // where the empty cache triggers a rebuild.
        if (m_mipLevel != mipLevel || m_rotation != rotation)
        {
            Clear();
            m_mipLevel = mipLevel;
            m_rotation = rotation;
            Rebuild(data, selector);
        }
        else
        {
            foreach (var it in data)
            {
                var tex = selector(it);
                if (tex != null && !ContainsKey(tex))
                {
                    Rebuild(data, selector);
                    return;
                }
            }
        }
    }


    void Rebuild<T>(T[] data, Func<T, Texture2D> selector)
    {
        var cacheOrder = new List<KeyValuePair<Texture2D, PixelData>>(data.Length);
        foreach (var it in data)
        {
            var tex = selector(it);
            if (tex != null)
            {
                if (!TryGetValue(tex, out var value))
                {
                    // The mip is clamped to the last one: level 3 on a 256x64 texture with 2 mips
                    // reads mip 1, sized 128x32.
                    var mipMapIndex = Mathf.Min(m_mipLevel, tex.mipmapCount - 1);
                    value.Pixels = tex.GetPixels(mipMapIndex);
                    value.Width = Math.Max(1, tex.width >> mipMapIndex);
                    value.Height = Math.Max(1, tex.height >> mipMapIndex);
                    value.Rotate(m_rotation);
                    Add(tex, value);
                }
                cacheOrder.Add(new KeyValuePair<Texture2D, PixelData>(tex, value));
            }
        }

        // Reinserting from cacheOrder drops entries whose texture is absent from data.
        Clear();
        foreach (var it in cacheOrder)
            this[it.Key] = it.Value;
    }
}
