/*
 * Timeline clip that allows blending and looping; each playable it creates is cloned from
 * Template, whose Value the mixer blends.
 */
using System;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;
using Rock.Unity;

[Serializable]
public class MaterialControlClip : PlayableAsset, ITimelineClipAsset
{
	[Options(Flags = OptionFlags.HideFoldout)]
	public MaterialControlPlayable Template = new MaterialControlPlayable();


	public ClipCaps clipCaps => ClipCaps.Blending|
	                            ClipCaps.Looping;

	/// <summary>
	/// The graph and template decide the playable; the GameObject is not used.
	/// </summary>
	public override Playable CreatePlayable(PlayableGraph graph, GameObject go)
	{
		return ScriptPlayable<MaterialControlPlayable>.Create(graph, Template);
	}
}
