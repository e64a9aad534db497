/*
 * Tests and lists the layers that are set in a 32-bit LayerMask.
 */
using UnityEngine;

public static class LayerMaskExtensions
{
    public static bool Contains(this LayerMask layerMask, int layerIndex)
    {
        return (layerMask & (1 << layerIndex)) != 0;
    }

    public static string GetNames(this LayerMask layerMask)
    {
        string layerNames = string.Empty;

        // Walks all 32 bits; a mask with bits 0 and 4 set yields the name of layer 0, then ", ",
        // then the name of layer 4.
        for (int j = 0; j < 32; j++)
        {
            if ((layerMask.value & (1 << j)) != 0)
            {
                if (layerNames.Length > 0)
                {
                    layerNames += ", ";
                }

                layerNames += LayerMask.LayerToName(j);
            }
        }

        return layerNames;
    }
}
