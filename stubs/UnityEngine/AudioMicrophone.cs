// Stand-in for the Unity engine: Microphone, recording from the WAV file named by the MICROPHONE_WAV env var.
using System;
using System.IO;
using System.Text;

namespace UnityEngine
{
    /// <summary>
    /// One device. From Start on, Time.time drives the recording: the clip fills with the WAV file's samples
    /// (mono, at the clip's rate) for the time elapsed, then silence; with no file, it records silence. The clip
    /// is written when it is read, so its data always matches the time recorded so far.
    /// </summary>
    public sealed class Microphone
    {
        private static AudioClip s_Clip;
        private static float[] s_Source;
        private static bool s_Loop;
        private static float s_StartTime;
        // Samples of the recording already written to the clip.
        private static int s_Written;

        public static AudioClip Start(string deviceName, bool loop, int lengthSec, int frequency)
        {
            if (lengthSec <= 0)
            {
                Debug.LogError("Length of recording must be greater than zero seconds (was: " + lengthSec + " seconds)");
                return null;
            }
            End(deviceName);
            s_Clip = AudioClip.Create("Microphone", lengthSec * frequency, 1, frequency, false);
            s_Clip.m_BeforeRead = Record;
            s_Source = ReadWav(Environment.GetEnvironmentVariable("MICROPHONE_WAV"), frequency);
            s_Loop = loop;
            s_StartTime = Time.time;
            s_Written = 0;
            return s_Clip;
        }

        /// <summary>Stops recording; the clip keeps what was recorded until now.</summary>
        public static void End(string deviceName)
        {
            if (s_Clip != null)
            {
                Record();
                s_Clip.m_BeforeRead = null;
                s_Clip = null;
            }
        }

        /// <summary>The write position in the clip: 0 in the frame of Start, wrapping round when looping.</summary>
        public static int GetPosition(string deviceName)
        {
            if (s_Clip == null)
            {
                return 0;
            }
            return s_Loop ? Recorded() % s_Clip.samples : Math.Min(Recorded(), s_Clip.samples);
        }

        private static int Recorded()
        {
            return Math.Max((int)((Time.time - s_StartTime) * s_Clip.frequency), 0);
        }

        private static void Record()
        {
            int size = s_Clip.samples;
            int total = s_Loop ? Recorded() : Math.Min(Recorded(), size);
            for (int n = Math.Max(s_Written, total - size); n < total; n++)
            {
                s_Clip.m_Data[n % size] = n < s_Source.Length ? s_Source[n] : 0f;
            }
            s_Written = Math.Max(s_Written, total);
        }

        /// <summary>The 16-bit PCM samples of a WAV file, mixed down to mono and resampled to the given rate by
        /// picking the nearest earlier sample; empty when there is no such file.</summary>
        private static float[] ReadWav(string path, int frequency)
        {
            if (string.IsNullOrEmpty(path))
            {
                return new float[0];
            }
            if (!File.Exists(path))
            {
                Debug.LogWarning("MICROPHONE_WAV file not found, recording silence: " + path);
                return new float[0];
            }
            byte[] bytes = File.ReadAllBytes(path);
            int channels = 1;
            int rate = frequency;
            int pos = 12;
            while (pos + 8 <= bytes.Length)
            {
                string id = Encoding.ASCII.GetString(bytes, pos, 4);
                int size = BitConverter.ToInt32(bytes, pos + 4);
                pos += 8;
                if (id == "fmt ")
                {
                    channels = BitConverter.ToInt16(bytes, pos + 2);
                    rate = BitConverter.ToInt32(bytes, pos + 4);
                }
                else if (id == "data")
                {
                    int frames = Math.Min(size, bytes.Length - pos) / (2 * channels);
                    float[] samples = new float[(long)frames * frequency / rate];
                    for (int i = 0; i < samples.Length; i++)
                    {
                        int frame = pos + (int)((long)i * rate / frequency) * channels * 2;
                        float sum = 0f;
                        for (int c = 0; c < channels; c++)
                        {
                            sum += BitConverter.ToInt16(bytes, frame + c * 2);
                        }
                        samples[i] = sum / channels / 32768f;
                    }
                    return samples;
                }
                pos += size + (size & 1);
            }
            return new float[0];
        }
    }
}
