using Rock.Unity;
using System;
using UnityEngine;
using UnityEngine.Audio;

/// <summary>
/// Multiple audio sources player. First, start is player. When it's finished, loop is played for
/// loop switch. When it's stopped loop is stopped and end clip is played.
/// </summary>
public class AudioSourceLoop : MonoBehaviour
{
    /// <summary>
    /// Start clip
    /// </summary>
    [SerializeField]
    private AudioClip m_startClip;
    /// <summary>
    /// Setting a clip does not affect a source that is already playing; Play copies the clips onto
    /// the sources.
    /// </summary>
    public AudioClip StartClip {
        get => m_startClip;
        set => m_startClip = value;
    }
    /// <summary>
    /// Loop clip
    /// </summary>
    [SerializeField]
    private AudioClip m_loopClip;
    public AudioClip LoopClip {
        get => m_loopClip;
        set => m_loopClip = value;
    }
    /// <summary>
    /// End clip
    /// </summary>
    [SerializeField]
    private AudioClip m_endClip;
    public AudioClip EndClip {
        get => m_endClip;
        set => m_endClip = value;
    }
    /// <summary>
    /// Loop audio source is used as data source, changes to any property are applied when
    /// component is not playing anymore (is stopped).
    /// </summary>
    [SerializeField]
    private AudioSource m_audioSource;
    /// <summary>
    /// The mixer group to which the audio source should route its signal.
    /// </summary>
    [SerializeField, Space]
    private AudioMixerGroup m_output;
    /// <summary>
    /// Unlike the other setters, this one does not call ApplyData, so a new group reaches the
    /// sources only on the next ApplyData call or when a source is created.
    /// </summary>
    public AudioMixerGroup Output {
        get => m_output;
        set => m_output = value;
    }
    /// <summary>
    /// Mute the sound.
    /// </summary>
    [SerializeField]
    private bool m_mute;
    public bool Mute {
        get => m_mute;
        set {
            m_mute = value;
            ApplyData();
        }
    }
    /// <summary>
    /// If set, no audio effects are applied to the sound.
    /// </summary>
    [SerializeField]
    private bool m_bypassEffects;
    public bool BypassEffects {
        get => m_bypassEffects;
        set {
            m_bypassEffects = value;
            ApplyData();
        }
    }
    /// <summary>
    /// When set, this source doesn't process audio filters set on the AudioListener.
    /// </summary>
    [SerializeField]
    private bool m_bypassListenerEffects;
    public bool BypassListenerEffects {
        get => m_bypassListenerEffects;
        set {
            m_bypassListenerEffects = value;
            ApplyData();
        }
    }
    /// <summary>
    /// When set, this source doesn't process reverb zone filters.
    /// </summary>
    [SerializeField]
    private bool m_bypassReverbZone;
    public bool BypassReverbZone {
        get => m_bypassReverbZone;
        set {
            m_bypassReverbZone = value;
            ApplyData();
        }
    }
    /// <summary>
    /// Delay in seconds before start clip is played
    /// </summary>
    [SerializeField, Tooltip("Delay in seconds before start clip is played")]
    private float m_delay;
    /// <summary>
    /// Sets the priority of the source. Note that a sound with a larger priority value will
    /// more likely be stolen by sounds with smaller priority values.
    /// </summary>
    [Space, RangeExt(0, 256, "High", "Low"), SerializeField, Tooltip("Sets the priority of the source. Note that a sound with a larger priority value will more likely be stolen by sounds with smaller priority values.")]
    private int m_priority = 128;
    public int Priority {
        get => m_priority;
        set {
            m_priority = value;
            ApplyData();
        }
    }
    /// <summary>
    /// Sets the overall volume of the sound.
    /// </summary>
    [SerializeField, RangeExt(0, 1), Tooltip("Sets the overall volume of the sound.")]
    private float m_volume = 1;
    public float Volume {
        get => m_volume;
        set {
            m_volume = value;
            ApplyData();
        }
    }
    /// <summary>
    /// Sets the frequency of the sound. Use this to slow down or speed up the sound.
    /// </summary>
    [SerializeField, RangeExt(-3, 3), Tooltip("Sets the frequency of the sound. Use this to slow down or speed up the sound.")]
    private float m_pitch = 1;
    public float Pitch {
        get => m_pitch;
        set {
            m_pitch = value;
            ApplyData();
        }
    }
    /// <summary>
    /// Only valid for Mono and Stereo AudioClips. Mono sounds will be panned at constant power left and right.
    /// Stereo sounds will Stereo sounds have each left/right value faded up and down according to the specified pan value.
    /// </summary>
    [SerializeField, RangeExt(-1, 1, "Left", "Right"), Tooltip("Only valid for Mono and Stereo AudioClips. Mono sounds will be panned at constant power left and right. Stereo sounds will Stereo sounds have each left/right value faded up and down according to the specified pan value.")]
    private float m_stereoPan;
    public float StereoPan {
        get => m_stereoPan;
        set {
            m_stereoPan = value;
            ApplyData();
        }
    }
    /// <summary>
    /// Start audio source which plays start clip
    /// </summary>
    public AudioSource StartSource {
        // Creates the start source on first access; stays null while no loop source is assigned,
        // because EnsureSource then does nothing.
        get {
            EnsureSource(ref m_startSource);
            return m_startSource;
        }
    }
    private AudioSource m_startSource;
    /// <summary>
    /// Loop audio source which plays loop clip
    /// </summary>
    public AudioSource LoopSource {
        // This is the serialized source itself, not a created one, and it also supplies the fixed
        // 3D settings of the other two.
        get {
            return m_audioSource;
        }
    }
    /// <summary>
    /// End audio source which plays end clip
    /// </summary>
    public AudioSource EndSource {
        get {
            EnsureSource(ref m_endSource);
            return m_endSource;
        }
    }
    private AudioSource m_endSource;
    /// <summary>
    /// Ensures two other sources for start and end sounds are created.
    /// </summary>
    private void Awake()
    {
        // If no loop source is assigned at this point, no helpers are created and Play returns
        // early later.
        EnsureSource(ref m_startSource);
        EnsureSource(ref m_endSource);
    }
    /// <summary>
    /// Destroys extra auto sources.
    /// </summary>
    private void OnDestroy()
    {
        // Only the two added components are destroyed; the serialized loop source is left in
        // place.
        if (m_startSource != null)
        {
            m_startSource.DestroyAuto();
        }
        if (m_endSource != null)
        {
            m_endSource.DestroyAuto();
        }
    }
    /// <summary>
    /// Ensure there's a source to use created as component in gameobject
    /// </summary>
    /// <param name="source">Source to ensure</param>
    private void EnsureSource(ref AudioSource source)
    {
        // Unity's bool conversion also treats a destroyed component as missing, so a destroyed
        // helper is recreated.
        if (m_audioSource && !source)
        {
            // we don't use extra gameobjects as some may want to control separate sounds
            // return back to hierarchy if issues with that.
            source = m_audioSource.gameObject.AddComponent<AudioSource>();
            // These flags hide the helper and keep it out of saved scenes and builds, so it is
            // rebuilt on every run.
            source.hideFlags = HideFlags.HideInInspector | HideFlags.DontSaveInEditor | HideFlags.NotEditable | HideFlags.DontSaveInBuild;
            // Fixed 3D settings are copied only here, so later changes to the loop source's
            // spatial settings do not reach existing helpers.
            ApplyFixedData(source);
            bool reschedule = false;
            // The flag is ignored because a just-added source is not playing, so a pitch change on
            // it never asks for rescheduling.
            ApplyData(source, ref reschedule);
        }
    }
    /// <summary>
    /// Applies fixed data to target source based on source, these are applied once
    /// and should never be changed otherwise.
    /// </summary>
    /// <param name="target">Target audio source to apply to</param>
    private void ApplyFixedData(AudioSource target)
    {
        if (target)
        {
            target.spatialize = m_audioSource.spatialize;
            target.spatializePostEffects = m_audioSource.spatializePostEffects;
            target.spatialBlend = m_audioSource.spatialBlend;
            target.dopplerLevel = m_audioSource.dopplerLevel;
            target.minDistance = m_audioSource.minDistance;
            target.maxDistance = m_audioSource.maxDistance;
            target.rolloffMode = m_audioSource.rolloffMode;
            target.SetCustomCurve(AudioSourceCurveType.CustomRolloff, m_audioSource.GetCustomCurve(AudioSourceCurveType.CustomRolloff));
            target.SetCustomCurve(AudioSourceCurveType.ReverbZoneMix, m_audioSource.GetCustomCurve(AudioSourceCurveType.ReverbZoneMix));
            target.SetCustomCurve(AudioSourceCurveType.SpatialBlend, m_audioSource.GetCustomCurve(AudioSourceCurveType.SpatialBlend));
            target.SetCustomCurve(AudioSourceCurveType.Spread, m_audioSource.GetCustomCurve(AudioSourceCurveType.Spread));
        }
    }
    /// <summary>
    /// Applies data to all sources
    /// </summary>
    private void ApplyData()
    {
        // One flag is shared by all three sources, so Reschedule runs at most once per call.
        bool reschedule = false;
        ApplyData(m_audioSource, ref reschedule);
        ApplyData(m_startSource, ref reschedule);
        ApplyData(m_endSource, ref reschedule);
        if (reschedule)
        {
            Reschedule();
        }
    }
    /// <summary>
    /// Applies data to target source
    /// </summary>
    /// <param name="target">Target audio source to apply to</param>
    /// <param name="reschedule">Register whether reschedule is needed when pitch changes</param>
    private void ApplyData(AudioSource target, ref bool reschedule)
    {
        if (target)
        {
            target.outputAudioMixerGroup = m_output;
            target.mute = m_mute;
            target.bypassEffects = m_bypassEffects;
            target.bypassListenerEffects = m_bypassListenerEffects;
            target.bypassReverbZones = m_bypassReverbZone;
            target.priority = m_priority;
            target.volume = m_volume;
            target.panStereo = m_stereoPan;
            // Pitch is compared first so that an unchanged pitch does not trigger rescheduling. A
            // playing source whose pitch changes has stale scheduled start times.
            if (target.pitch != m_pitch)
            {
                target.pitch = m_pitch;
                if (target.isPlaying)
                {
                    reschedule = true;
                }
            }
        }
    }
    /// <summary>
    /// Animator move callback, used for animated volume change
    /// </summary>
    private void OnAnimatorMove()
    {
        // With an Animator this runs every frame, so animated field values reach the sources.
        ApplyData();
    }
    /// <summary>
    /// Called when changed in editor
    /// </summary>
    private void OnValidate()
    {
        ApplyData();
    }
    /// <summary>
    /// Calculates source length in samples for in / out times
    /// </summary>
    /// <param name="samples">Total length in samples (full length)</param>
    /// <returns>Calculated legth in samples</returns>
    private int GetPitchSamples(int samples)
    {
        // Playback length scales with 1 / |pitch|. For example, 44100 samples take 22050 at pitch
        // 2 and 88200 at pitch 0.5. A pitch of 0 gives infinity, which is clamped to int.MaxValue.
        return (int) Math.Min(Math.Ceiling(samples / Math.Abs((double) m_pitch)), int.MaxValue);
    }
    /// <summary>
    /// Calculates source length in seconds
    /// </summary>
    /// <param name="source">Source to calculate length for</param>
    /// <returns>Calculated source full length</returns>
    private double GetClipLength(AudioSource source)
    {
        if (source.clip)
        {
            // Converts samples to seconds. For example, 88200 samples at 44100 Hz and pitch 1 give
            // 2 s. With no clip the length is 0, so the next stage starts at once.
            return GetPitchSamples(source.clip.samples) / (double) source.clip.frequency;
        }
        else
        {
            return 0;
        }
    }
    /// <summary>
    /// Calculates source length in seconds
    /// </summary>
    /// <param name="source">Source to calculate length for</param>
    /// <returns>Calculated source length</returns>
    private double GetRemainingLength(AudioSource source)
    {
        if (source.clip)
        {
            // Only the part after the current play position is counted, at the current pitch.
            return GetPitchSamples(source.clip.samples - source.timeSamples) / (double) source.clip.frequency;
        }
        else
        {
            return 0;
        }
    }
    /// <summary>
    /// Play the source, playback settings are applied so any change will be reflected.
    /// All clips are played sequentially.
    /// </summary>
    [Button(ButtonFlags.AlwaysDelayed)]
    public void Play()
    {
        // Without the loop source no helper can be created, so nothing is played.
        if (m_audioSource == null)
        {
            return;
        }
        EnsureSource(ref m_startSource);
        EnsureSource(ref m_endSource);
        // Stopping everything first cancels any earlier schedule before the clips are swapped.
        m_startSource.Stop();
        m_audioSource.Stop();
        m_endSource.Stop();
        m_startSource.clip = m_startClip;
        m_audioSource.clip = m_loopClip;
        m_endSource.clip = m_endClip;
        m_startSource.loop = false;
        m_audioSource.loop = m_loop;
        m_endSource.loop = false;
        // Exact position
        double startPlayDelay = AudioSettings.dspTime + m_delay;
        // Starting after delay
        double loopPlayDelay = startPlayDelay + GetClipLength(m_startSource);
        // Scheduling on the DSP clock chains the clips without gaps. With a delay of 0.5 and a 2 s
        // start clip, the loop starts 2.5 s from now.
        m_startSource.PlayScheduled(startPlayDelay);
        m_audioSource.PlayScheduled(loopPlayDelay);
        // Only if loop not playing (could be)
        if (!(m_loop && m_audioSource.isPlaying))
        {
            // This is reached only when not looping, so the end follows one pass of the loop clip.
            // When looping, SoftStop schedules the end instead.
            double endPlayDelay = loopPlayDelay + GetClipLength(m_audioSource);
            m_endSource.PlayScheduled(endPlayDelay);
        }
    }
    /// <summary>
    /// Stops all sounds immediately.
    /// </summary>
    [Button(ButtonFlags.AlwaysDelayed)]
    public void Stop()
    {
        // Each helper may not exist yet, so each one is checked on its own.
        if (m_startSource != null)
        {
            m_startSource.Stop();
        }
        if (m_audioSource != null)
        {
            m_audioSource.Stop();
        }
        if (m_endSource != null)
        {
            m_endSource.Stop();
        }
    }
    /// <summary>
    /// Soft stop sound. If it's looping will start end clip right after it stops. If it's
    /// playing just start clip it won't start playing end clip.
    /// </summary>
    [Button(ButtonFlags.AlwaysDelayed)]
    public void SoftStop()
    {
        // SoftStop only acts on a looping, playing loop source. Non-looping playback already had
        // its end scheduled by Play.
        if (m_audioSource && m_audioSource.isPlaying && m_audioSource.loop)
        {
            // Clearing loop lets the current pass finish instead of cutting it off.
            m_audioSource.loop = false;
            AudioSource lastPlayingSource = m_audioSource;
            // While the start clip plays, the loop is only scheduled. It is cancelled, and the end
            // follows the start clip directly.
            if (m_startSource && m_startSource.isPlaying)
            {
                m_audioSource.Stop();
                lastPlayingSource = m_startSource;
            }
            if (m_endSource)
            {
                // The end starts once the remaining time of the last source has elapsed, measured
                // at the current pitch.
                double endPlayDelay = AudioSettings.dspTime + GetRemainingLength(lastPlayingSource);
                m_endSource.PlayScheduled(endPlayDelay);
            }
        }
    }
    /// <summary>
    /// Reschedule sounds as needed. This is essential to keep synchronization in case of
    /// sound change (wouldn't be needed without play with pitch).
    /// </summary>
    private void Reschedule()
    {
        // Both helper sources must exist here. Remaining lengths are measured at the pitch that
        // was just applied.
        if (m_startSource.isPlaying)
        {
            double startScheduledTime = AudioSettings.dspTime + GetRemainingLength(m_startSource);
            if (m_audioSource.isPlaying)
            {
                // The loop moves to the new end of the start clip, and the end clip moves to one
                // full loop pass after that.
                m_audioSource.SetScheduledStartTime(startScheduledTime);
                startScheduledTime += GetClipLength(m_audioSource);
            }
            if (m_endSource.isPlaying)
            {
                m_endSource.SetScheduledStartTime(startScheduledTime);
            }
        }
        else if (m_audioSource.isPlaying && m_endSource.isPlaying)
        {
            // The start clip has finished, so only the end clip needs to follow the loop's
            // remaining time.
            double endScheduledTime = AudioSettings.dspTime + GetRemainingLength(m_audioSource);
            m_endSource.SetScheduledStartTime(endScheduledTime);
        }
    }
    /// <summary>
    /// This component enabled callback
    /// </summary>
    private void OnEnable()
    {
        // Behave like autplay audio sources
        // Trigger event components might disable / enable or another script might set enabled state
        // so also this is expected behaviour in such cases.
        if (m_playOnAwake)
        {
            // This runs on every enable, not just the first, so re-enabling the component restarts
            // the sequence.
            Play();
        }
    }
    /// <summary>
    /// This component disabled callback
    /// </summary>
    private void OnDisable()
    {
        // If selected, soft stop on disable, else totop sound
        if (m_softStopOnDisable)
        {
            SoftStop();
        }
        else
        {
            Stop();
        }
    }
    /// <summary>
    /// Audio clip will be played on awake
    /// </summary>
    [SerializeField, Tooltip("Audio clip will be played on awake")]
    private bool m_playOnAwake = true;
    /// <summary>
    /// Loop clip infinitely
    /// </summary>
    [SerializeField, Tooltip("Loop middle clip until stopped")]
    private bool m_loop = true;
    /// <summary>
    /// Soft stop used when disabled
    /// </summary>
    [SerializeField, Tooltip("Soft stop will be used when component disabled (does not apply when GameObject is disabled)")]
    private bool m_softStopOnDisable = true;
}
