// Stand-in for the Unity engine's UnityEngine.AudioSource: holds its settings; a scheduled clip "plays" on the
// AudioSettings.dspTime clock (at pitch) until its end, or until Stop when looping. No sound is made.
using UnityEngine.Audio;

namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        private AnimationCurve[] m_curves = new AnimationCurve[4];
        private bool m_playing;
        private double m_startTime;
        private int m_timeSamples;
        private bool m_loop;
        private float m_pitch = 1f;

        public AudioClip clip { get; set; }

        /// <summary>Set on a playing source, the play position reached so far is kept and runs on from there.</summary>
        public bool loop
        {
            get => m_loop;
            set
            {
                int position = timeSamples;
                m_loop = value;
                KeepPosition(position);
            }
        }

        /// <summary>Set on a playing source, the play position reached so far is kept and runs on at the new pitch.</summary>
        public float pitch
        {
            get => m_pitch;
            set
            {
                int position = timeSamples;
                m_pitch = value;
                KeepPosition(position);
            }
        }

        public float volume { get; set; } = 1f;
        public int priority { get; set; } = 128;
        public bool mute { get; set; }
        public bool bypassEffects { get; set; }
        public bool bypassListenerEffects { get; set; }
        public bool bypassReverbZones { get; set; }
        public float panStereo { get; set; }
        public AudioMixerGroup outputAudioMixerGroup { get; set; }
        public bool spatialize { get; set; }
        public bool spatializePostEffects { get; set; }
        public float spatialBlend { get; set; }
        public float dopplerLevel { get; set; } = 1f;
        public float minDistance { get; set; } = 1f;
        public float maxDistance { get; set; } = 500f;
        public AudioRolloffMode rolloffMode { get; set; }

        /// <summary>Read-back for tests: the clip last given to PlayOneShot.</summary>
        public AudioClip lastOneShot { get; private set; }

        private double SamplesPerSecond => clip.frequency * (double)pitch;

        public bool isPlaying => m_playing && clip != null && (loop || AudioSettings.dspTime < m_startTime + clip.samples / SamplesPerSecond);

        /// <summary>Play position: runs from the scheduled start at pitch (wrapping when looping); held when stopped.</summary>
        public int timeSamples
        {
            get
            {
                if (!m_playing || clip == null || AudioSettings.dspTime < m_startTime)
                {
                    return m_timeSamples;
                }
                long played = (long)((AudioSettings.dspTime - m_startTime) * SamplesPerSecond);
                return (int)(loop ? played % clip.samples : System.Math.Min(played, clip.samples));
            }
            set
            {
                m_timeSamples = value;
                if (m_playing && clip != null)
                {
                    m_startTime = AudioSettings.dspTime - value / SamplesPerSecond;
                }
            }
        }

        private void KeepPosition(int position)
        {
            if (m_playing && clip != null && AudioSettings.dspTime >= m_startTime)
            {
                m_startTime = AudioSettings.dspTime - position / SamplesPerSecond;
            }
        }

        /// <summary>Play position in seconds (timeSamples at the clip's rate).</summary>
        public float time
        {
            get => clip != null ? timeSamples / (float)clip.frequency : 0f;
            set => timeSamples = clip != null ? (int)System.Math.Round(value * clip.frequency) : 0;
        }

        /// <summary>Plays now from the held position.</summary>
        public void Play()
        {
            int position = m_timeSamples;
            PlayScheduled(AudioSettings.dspTime);
            timeSamples = position;
        }

        public void PlayScheduled(double time)
        {
            m_playing = true;
            m_startTime = time;
        }

        public void SetScheduledStartTime(double time)
        {
            m_startTime = time;
        }

        public void Stop()
        {
            m_playing = false;
            m_timeSamples = 0;
        }

        public void PlayOneShot(AudioClip clip)
        {
            lastOneShot = clip;
        }

        public AnimationCurve GetCustomCurve(AudioSourceCurveType type)
        {
            return m_curves[(int)type];
        }

        public void SetCustomCurve(AudioSourceCurveType type, AnimationCurve curve)
        {
            m_curves[(int)type] = curve;
        }
    }
}
