// Stand-in for the Unity engine: AudioSource (silent playback whose position follows Time.time).
using System;

namespace UnityEngine
{
    /// <summary>
    /// Nothing is heard: the play position is a value fixed at some Time.time plus the time elapsed since. A
    /// source that does not loop stops playing once the position reaches the clip's length.
    /// </summary>
    public sealed class AudioSource : Behaviour
    {
        private bool m_Playing;
        private float m_Position;
        private float m_Since;

        public AudioClip clip { get; set; }

        public float volume { get; set; } = 1f;

        public bool loop { get; set; }

        /// <summary>Kept for the Inspector's sake; the stand-in never starts a source by itself.</summary>
        public bool playOnAwake { get; set; } = true;

        public bool isPlaying
        {
            get { return m_Playing && !HasEnded(); }
        }

        /// <summary>The play position in seconds (0 once a clip has played to its end).</summary>
        public float time
        {
            get
            {
                if (HasEnded())
                {
                    return 0f;
                }
                float position = Elapsed();
                return loop && clip != null && clip.length > 0f ? position % clip.length : position;
            }
            set
            {
                m_Position = value;
                m_Since = Time.time;
            }
        }

        /// <summary>Starts the clip from its beginning; without a clip nothing plays.</summary>
        public void Play()
        {
            if (clip == null)
            {
                return;
            }
            m_Playing = true;
            m_Position = 0f;
            m_Since = Time.time;
        }

        /// <summary>Keeps the position, so that time reads where playback stopped.</summary>
        public void Pause()
        {
            m_Position = time;
            m_Playing = false;
        }

        public void Stop()
        {
            m_Playing = false;
            m_Position = 0f;
        }

        /// <summary>
        /// The last samples.Length samples of the channel up to the play position, before volume and mute (the
        /// meter reads a recording played at volume 0); zeros when not playing.
        /// </summary>
        public void GetOutputData(float[] samples, int channel)
        {
            Array.Clear(samples, 0, samples.Length);
            if (!isPlaying)
            {
                return;
            }
            int channels = clip.channels;
            int start = (int)(time * clip.frequency) - samples.Length;
            int skip = Math.Max(-start, 0);
            float[] frames = new float[(samples.Length - skip) * channels];
            clip.GetData(frames, start + skip);
            for (int i = skip; i < samples.Length; i++)
            {
                samples[i] = frames[(i - skip) * channels + channel];
            }
        }

        private float Elapsed()
        {
            return m_Playing ? m_Position + (Time.time - m_Since) : m_Position;
        }

        private bool HasEnded()
        {
            return m_Playing && !loop && (clip == null || Elapsed() >= clip.length);
        }
    }
}
