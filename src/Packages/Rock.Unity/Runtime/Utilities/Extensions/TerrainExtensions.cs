/*
 * Samples terrain heights by turning a position's x and z into 0–1 fractions of terrainData.size
 * and passing them to GetInterpolatedHeight. GetWorldPosition returns a world-space height, not a
 * position. The private splat helpers find the alphamap layer with the largest weight at a world
 * point.
 */
using UnityEngine;


public static class TerrainExtensions
{
    public static float GetWorldPosition(this TerrainCollider collider, Vector3 worldPosition)
    {
        return GetWorldPosition(collider.terrainData, collider.transform.position, worldPosition);
    }
    public static float GetWorldPosition(this TerrainData terrainData, Vector3 terrainWorldPosition, Vector3 worldPosition)
    {
        // Example: a terrain at x 100 with size.x 200 and a point at x 150 gives 50 / 200 = 0.25.
        float normalizedX = (worldPosition.x - terrainWorldPosition.x) / terrainData.size.x;
        float normalizedZ = (worldPosition.z - terrainWorldPosition.z) / terrainData.size.z;

        // The sampled height is relative to the terrain, so the terrain's own y is added.
        return terrainWorldPosition.y + terrainData.GetInterpolatedHeight(normalizedX, normalizedZ);
    }
    public static float GetLocalHeight(this TerrainData terrainData, Vector3 localPosition)
    {
        float normalizedX = (localPosition.x) / terrainData.size.x;
        float normalizedZ = (localPosition.z) / terrainData.size.z;

        return terrainData.GetInterpolatedHeight(normalizedX, normalizedZ);
    }


    private static Vector2 GetSplatCoordinate(this TerrainData terrainData, Vector3 terrainWorldPosition, Vector3 worldPosition)
    {
        Vector2 splatCoord;
        // The axes are swapped because GetAlphamaps returns a [row, column, layer] array, with
        // rows along z and columns along x.
        splatCoord.y = (worldPosition.x - terrainWorldPosition.x) / terrainData.size.x * terrainData.alphamapWidth;
        splatCoord.x = (worldPosition.z - terrainWorldPosition.z) / terrainData.size.z * terrainData.alphamapHeight;
        return splatCoord;
    }
    private static int GetSplatIndex(this TerrainData terrainData, Vector3 terrainWorldPosition, Vector3 worldPosition)
    {
        var splatCoordinate = GetSplatCoordinate(terrainData, terrainWorldPosition, worldPosition);
        var splatData = terrainData.GetAlphamaps(0, 0, terrainData.alphamapWidth, terrainData.alphamapHeight);

        int splatLayerCount = splatData.GetLength(2);

        // Ties keep the lower layer, and if every weight is zero the result is layer 0. Example:
        // weights 0.2, 0.5, 0.3 give 1.
        int resultIdx = 0;
        float maxLayerValue = 0.0f;

        for (int i = 0; i < splatLayerCount; ++i)
        {
            float curLayerValue = splatData[(int)splatCoordinate.x, (int)splatCoordinate.y, i];
            if (curLayerValue > maxLayerValue)
            {
                resultIdx = i;
                maxLayerValue = curLayerValue;
            }
        }

        return resultIdx;
    }
}
