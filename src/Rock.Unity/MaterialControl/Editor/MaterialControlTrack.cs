/*
 * Timeline track that binds a Material and holds MaterialControlClip clips; its mixer is cloned
 * from the Template settings, with the input count Timeline supplies.
 */
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;
using Rock.Unity;

[TrackColor(1f, 0.7f, 0.6f)]
[TrackClipType(typeof(MaterialControlClip))]
[TrackBindingType(typeof(Material))]
public class MaterialControlTrack : TrackAsset
{
	[Options(Flags = OptionFlags.HideFoldout)]
	public MaterialControlMixer Template;

	public override Playable CreateTrackMixer(PlayableGraph graph, GameObject go, int inputCount)
	{
		return ScriptPlayable<MaterialControlMixer>.Create(graph, Template, inputCount);
	}

	protected override void OnCreateClip(TimelineClip clip)
	{
		base.OnCreateClip(clip);
	}
}
