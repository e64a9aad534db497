using UnityEngine;
using UnityEngine.Timeline;

/// <summary>
/// Track for controlling particle systems' playback for a timeline.
/// </summary>
[TrackColor(1, 0.7f, 0.6f)]
[TrackClipType(typeof(ParticleSystemControlClip))]
[TrackBindingType(typeof(ParticleSystem))]
public class ParticleSystemControlTrack : TrackAsset
{
}
