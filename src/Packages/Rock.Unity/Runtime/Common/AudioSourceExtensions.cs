/*
 * Converts between sample positions, normalized time and seconds, with lengths scaled by pitch,
 * and picks random clips and pitches for playback. Length and time queries return 0 when no clip
 * is assigned.
 */
using System;
using UnityEngine;


public static class AudioSourceExtensions
{
	/// <summary>
	/// Playing at pitch p takes samples/|p| samples, rounded up and capped at int.MaxValue. For
	/// example, 44100 samples at pitch 0.5 give 88200, and pitch 0 gives int.MaxValue.
	/// </summary>
	public static int GetPitchSamples(int samples, float pitch) => (int)Math.Min(Math.Ceiling(samples / Math.Abs((double)pitch)), int.MaxValue);

	public static double GetClipLength(this AudioSource source)
	{
		if (source.clip == null)
		{
			return 0;
		}

		return GetPitchSamples(source.clip.samples, source.pitch) / (double)source.clip.frequency;
	}

	public static double GetRemainingLength(this AudioSource source)
	{
		if (source.clip == null)
		{
			return 0;
		}

		// Only the samples after the current read position count.
		return GetPitchSamples(source.clip.samples - source.timeSamples, source.pitch) / (double)source.clip.frequency;
	}

	public static float GetNormalizedTime(this AudioSource source)
	{
		if (source.clip == null)
		{
			return 0;
		}

		return source.clip.GetNormalizedTime(source.timeSamples);
	}

	public static void SetNormalizedTime(this AudioSource source, float normalizedTime)
	{
		if (source.clip != null)
		{
			source.timeSamples = source.clip.GetTimeSamples(normalizedTime);
		}
	}

	public static float GetNormalizedTime(this AudioClip clip, int timeSamples) => (float)(timeSamples / (double)clip.samples);
	public static int GetTimeSamples(this AudioClip clip, float normalizedTime) => (int)Math.Round((double)normalizedTime * clip.samples);

	public static void SetRandomClip(this AudioSource source, ReadOnlySpan<AudioClip> clips, ref int lastPlayedIndex)
	{
		if (clips.Length > 0)
		{
			int index;
			if (lastPlayedIndex < 0)
			{
				index = UnityEngine.Random.Range(0, clips.Length);
			}
			else
			{
				// The top index is left out of the draw, and a draw equal to the last index
				// becomes the top index, so the previous clip is not repeated and the others stay
				// equally likely. For example, with 4 clips and last index 1, the draw is 0..2 and
				// a 1 becomes 3.
				index = UnityEngine.Random.Range(0, clips.Length - 1);
				if (index == lastPlayedIndex)
				{
					index = clips.Length - 1;
				}
			}

			source.clip = clips[index];
			lastPlayedIndex = index;
		}
	}

	public static void SetRandomPitch(this AudioSource source, float pitch, float pitchVariation)
	{
		if (pitchVariation != 0)
		{
			pitch += UnityEngine.Random.Range(-1f, 1f) * pitchVariation;
		}

		// Writes only when the value differs.
		if (source.pitch != pitch)
		{
			source.pitch = pitch;
		}
	}

	public static void PlayOneShot(this AudioSource source)
	{
		source.PlayOneShot(source.clip);
	}
}
