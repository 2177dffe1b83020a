// Stand-in for the Unity engine: AudioClip (interleaved float samples held in memory).
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        // Interleaved: samples * channels values.
        internal float[] m_Data = new float[0];
        private int m_Samples;
        private int m_Channels;
        private int m_Frequency;
        // Run before the data is read; a microphone clip writes what has been recorded so far.
        internal System.Action m_BeforeRead;

        public int samples
        {
            get { return m_Samples; }
        }

        public int channels
        {
            get { return m_Channels; }
        }

        public int frequency
        {
            get { return m_Frequency; }
        }

        /// <summary>In seconds: samples / frequency.</summary>
        public float length
        {
            get { return m_Frequency > 0 ? (float)m_Samples / m_Frequency : 0f; }
        }

        /// <summary>A silent clip; the stream flag makes no difference here.</summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            AudioClip clip = new AudioClip();
            clip.name = name;
            clip.m_Samples = lengthSamples;
            clip.m_Channels = channels;
            clip.m_Frequency = frequency;
            clip.m_Data = new float[lengthSamples * channels];
            return clip;
        }

        /// <summary>Stand-in only: the clip Resources.Load gives for a missing clip, 1 s of silence at 44100 Hz.</summary>
        public static AudioClip Placeholder(string name)
        {
            return Create(name, 44100, 1, 44100, false);
        }

        /// <summary>Fills data from the sample offset on, wrapping round to the start of the clip as Unity does.</summary>
        public bool GetData(float[] data, int offsetSamples)
        {
            if (m_BeforeRead != null)
            {
                m_BeforeRead();
            }
            if (m_Data.Length == 0)
            {
                return false;
            }
            int start = offsetSamples * m_Channels;
            for (int i = 0; i < data.Length; i++)
            {
                data[i] = m_Data[(start + i) % m_Data.Length];
            }
            return true;
        }

        /// <summary>Writes data from the sample offset on, wrapping round to the start of the clip as Unity does.</summary>
        public bool SetData(float[] data, int offsetSamples)
        {
            if (m_Data.Length == 0)
            {
                return false;
            }
            int start = offsetSamples * m_Channels;
            for (int i = 0; i < data.Length; i++)
            {
                m_Data[(start + i) % m_Data.Length] = data[i];
            }
            return true;
        }
    }
}
