/*
 * Timeline clip asset whose playable is created from the template for each clip instance. The
 * bound GameObject is not used, and the clip reports that it supports looping.
 */
using System;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;
using Rock.Unity;

/// <summary>
/// Timeline clip for controlling particle system behaviour.
/// </summary>
[Serializable]
public class ParticleSystemControlClip : PlayableAsset, ITimelineClipAsset
{
    [Options(Flags = OptionFlags.HideFoldout)]
    public ParticleSystemControlPlayable template = new ParticleSystemControlPlayable();

    public ClipCaps clipCaps => ClipCaps.Looping;

    public override Playable CreatePlayable(PlayableGraph graph, GameObject go)
    {
        return ScriptPlayable<ParticleSystemControlPlayable>.Create(graph, template);
    }
}
