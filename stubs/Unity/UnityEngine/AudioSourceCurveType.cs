// Stand-in for the Unity engine's UnityEngine.AudioSourceCurveType: which custom curve of an AudioSource.
namespace UnityEngine
{
    public enum AudioSourceCurveType
    {
        CustomRolloff,
        SpatialBlend,
        ReverbZoneMix,
        Spread,
    }
}
