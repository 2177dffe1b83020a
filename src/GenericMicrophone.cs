/*
 * Records from the default microphone into the AudioSource's clip, plays clips back, and measures
 * the output level each frame, smoothing it for the volume meter and the observers. Record starts
 * a coroutine that opens a looping microphone clip and plays it silently so Update can read its
 * output. Stop ends both recording and playback and cuts the clip to the time actually recorded.
 * Update fires the recording-complete and playback-complete actions once per start. TrimSilence
 * and Save work on the current clip, and Save writes it as a 16-bit PCM WAV file.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class GenericMicrophone : SubjectObserver
{
    public const int FREQUENCY = 44100;

    /// <summary>
    /// Decay window of the level smoothing: a falling level closes deltaTime / 0.3 of the gap each
    /// frame.
    /// </summary>
    private const float LOW_PASS_KERNEL_WIDTH_IN_SECONDS = 0.3f;
    /// <summary>
    /// AnalyseVolume reads every value of the buffer it is given; Update gives it this many output
    /// samples each frame.
    /// </summary>
    private const int NUMBER_OF_SAMPLES = 256;
    /// <summary>
    /// The RMS level is doubled before it is reported.
    /// </summary>
    private const float VOLUME_MULTIPLIER = 2.0f;
    /// <summary>
    /// Size of a canonical WAV header; Save reserves this many bytes before the sample data and
    /// fills them in last.
    /// </summary>
    private const int HEADER_SIZE = 44;
    private const string TRIMMED_CLIP_NAME = "TrimmedClip";

    public GenericVolumeMeter m_VolumeMeter;
    public int m_DefaultClipLength; // in seconds
    public Action m_OnRecordingComplete;
    public Action m_OnPlaybackComplete;

    private AudioSource m_AudioSource;
    private float m_PauseTime;
    private bool m_IsRecording;
    private bool m_IsPlaying;
    private bool m_IsPaused;
    private float m_RecordingTime;
    private IEnumerator m_RecordCoroutine;
    private float m_CurrentVolume;
    private float m_LowPassFilteredVolume;

    // For tracking when to call OnComplete events
    private bool m_HasStartedRecording;
    private bool m_HasCalledOnCompleteAction;
    private bool m_HasStartedPlayback;
    private bool m_HasCalledOnPlaybackCompleteAction;

    /// <summary>
    /// Reused buffer for GetOutputData. Despite the name, it holds time-domain output samples, not
    /// a spectrum.
    /// </summary>
    private float[] m_SpectrumSamples = new float[NUMBER_OF_SAMPLES];

    public int Frequency
    {
        get { return FREQUENCY; }
    }

    public float CurrentVolume
    {
        get { return m_CurrentVolume; }
    }

    public float LowPassFilteredVolume
    {
        get { return m_LowPassFilteredVolume; }
    }

    public AudioClip Clip
    {
        get { return m_AudioSource.clip; }
        set { m_AudioSource.clip = value; }
    }

    public bool IsRecording
    {
        get { return m_IsRecording; }
    }

    void Awake()
    {
        m_AudioSource = GetComponent<AudioSource>();
        m_AudioSource.playOnAwake = false;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        Stop();
    }

    void Update()
    {
        // While the game is paused, no level is read, recording time does not advance and the
        // completion actions wait.
        if (PauseManager.Instance.IsPaused)
        {
            return;
        }

        if (m_IsPlaying || m_IsRecording)
        {
            if (!m_AudioSource.isPlaying)
            {
                // We have reached the end of the clip
                Stop();
            }
            if (m_IsRecording)
            {
                // Only unpaused frames after the microphone has started count toward the length
                // that TrimEnding keeps.
                m_RecordingTime += Time.deltaTime;
            }

            m_CurrentVolume = 0;
            m_AudioSource.GetOutputData(m_SpectrumSamples, 0);
            m_CurrentVolume = AnalyseVolume(m_SpectrumSamples);
            // Rises are taken at once and falls are eased. At 60 fps, t = 0.0167 / 0.3 ≈ 0.056, so
            // each frame closes about 5.6% of the gap. Mathf.Lerp clamps t, so a frame of 0.3 s or
            // longer drops straight to the new level.
            if (m_CurrentVolume > m_LowPassFilteredVolume)
            {
                m_LowPassFilteredVolume = m_CurrentVolume;
            }
            else
            {
                m_LowPassFilteredVolume = Mathf.Lerp(m_LowPassFilteredVolume, m_CurrentVolume, Time.deltaTime / LOW_PASS_KERNEL_WIDTH_IN_SECONDS);
            }
            if (m_VolumeMeter != null)
            {
                m_VolumeMeter.UpdateMeter(m_LowPassFilteredVolume);
            }
            NotifyObservers(m_LowPassFilteredVolume);
        }

        // m_HasStartedRecording is set only once the microphone delivers data, so a Record stopped
        // before that fires nothing.
        if (m_HasStartedRecording && !m_IsRecording && !m_HasCalledOnCompleteAction)
        {
            m_HasCalledOnCompleteAction = true;
            if (m_OnRecordingComplete != null)
            {
                m_OnRecordingComplete();
            }
        }

        // Pause clears m_IsPlaying, so the m_IsPaused check keeps this from firing. Stop clears
        // both flags, so stopping a paused clip fires it on the next unpaused frame.
        if (m_HasStartedPlayback && !m_IsPlaying && !m_IsPaused && !m_HasCalledOnPlaybackCompleteAction)
        {
            m_HasCalledOnPlaybackCompleteAction = true;
            if (m_OnPlaybackComplete != null)
            {
                m_OnPlaybackComplete();
            }
        }
    }

    /// <summary>
    /// Beyond Stop, this clears the started and called flags, so neither completion action fires
    /// again until a new Record or Play.
    /// </summary>
    public void Reset()
    {
        Stop();

        m_CurrentVolume = 0;
        m_HasCalledOnCompleteAction = false;
        m_HasCalledOnPlaybackCompleteAction = false;
        m_HasStartedPlayback = false;
        m_HasStartedRecording = false;
        m_IsPlaying = false;
        m_IsRecording = false;
        m_LowPassFilteredVolume = 0;
        m_PauseTime = 0;
        m_RecordingTime = 0;
        Array.Clear(m_SpectrumSamples, 0, m_SpectrumSamples.Length);
    }

    public void Play()
    {
        // Stop ends any recording first. Volume goes back to 1 because recording leaves it at 0.
        Stop();
        m_AudioSource.Play();
        m_AudioSource.volume = 1;
        m_IsPlaying = true;
        m_HasStartedPlayback = true;
        m_HasCalledOnPlaybackCompleteAction = false;
    }

    public void Record()
    {
        Record(m_DefaultClipLength);
    }

    public void Record(int length)
    {
        // Without a microphone the call is ignored and nothing is stopped.
        if (!Utils.DeviceHasMicrophone())
        {
            return;
        }
        // Stop cancels an earlier record coroutine and ends the microphone before the new one
        // starts.
        Stop();
        m_RecordCoroutine = RecordCoroutine(length);
        StartCoroutine(m_RecordCoroutine);
    }

    /// <summary>
    /// Every call also runs StopRecord, so ending playback also ends the microphone and passes the
    /// clip through TrimEnding. TrimEnding leaves the clip unchanged when no recording time has
    /// accumulated.
    /// </summary>
    public void Stop()
    {
        if (m_AudioSource != null)
        {
            m_AudioSource.Stop();
        }
        StopRecord();
        if (m_VolumeMeter != null)
        {
            m_VolumeMeter.UpdateMeter(0);
        }
        m_IsPlaying = false;
        m_IsPaused = false;
    }

    public void Pause()
    {
        if (m_IsPlaying)
        {
            // Resume restores this position after restarting playback.
            m_PauseTime = m_AudioSource.time;
            m_AudioSource.Pause();
            m_IsPlaying = false;
            m_IsPaused = true;
        }
    }

    public void Resume()
    {
        if (m_IsPaused)
        {
            m_AudioSource.Play();
            m_AudioSource.time = m_PauseTime;
            m_IsPlaying = true;
            m_IsPaused = false;
        }
    }

    public void TrimSilence(float minVolume, float maxSilenceTime = 0f)
    {
        // 441 samples is 10 ms at 44100 Hz.
        TrimSilence(minVolume, maxSilenceTime, 441);
    }

    /// <summary>
    /// Splits the clip into windows of sampleCount values and measures each window with
    /// AnalyseVolume. Quiet windows before the first loud one are always removed. After that, quiet
    /// windows are kept until the run of quiet samples exceeds maxSilenceSampleCount, and are
    /// removed from then on. A loud window restarts the run. Values after the last whole window are
    /// never examined and stay in the clip.
    /// </summary>
    public void TrimSilence(float minVolume, float maxSilenceTime, int sampleCount)
    {
        if (Clip != null)
        {
            bool isSpeaking = false;
            // Example: 0.05 s gives 2205 samples. With 441-sample windows the run reaches 441,
            // 882, … 2205 over five quiet windows, all of which are kept, and the sixth (2646) is
            // the first one removed. With the default of 0, every quiet window after speech is
            // removed.
            int maxSilenceSampleCount = Mathf.RoundToInt(maxSilenceTime * FREQUENCY);
            float[] samples = new float[Clip.samples];
            Clip.GetData(samples, 0);
            float[] iteratingSamples = new float[sampleCount];

            List<int> rmIndexList = new List<int>();
            // Integer division drops any partial final window.
            int iterationCount = samples.Length / sampleCount;
            int currentSilenceSampleCount = 0;
            for (int i = 0; i < iterationCount; i++)
            {
                Array.Copy(samples, i * sampleCount, iteratingSamples, 0, sampleCount);
                float volume = AnalyseVolume(iteratingSamples);

                if (volume < minVolume)
                {
                    if (isSpeaking)
                    {
                        currentSilenceSampleCount += sampleCount;
                        if (currentSilenceSampleCount > maxSilenceSampleCount)
                        {
                            rmIndexList.Add(i * sampleCount);
                        }
                    }
                    else
                    {
                        rmIndexList.Add(i * sampleCount);
                    }
                }
                else
                {
                    if (!isSpeaking)
                    {
                        isSpeaking = true;
                    }
                    if (currentSilenceSampleCount != 0)
                    {
                        currentSilenceSampleCount = 0;
                    }
                }
            }

            List<float> trimmedSamples = new List<float>(samples);
            // Start indices are ascending, and each removal shifts everything after it left by
            // sampleCount, so the later indices are reduced to match.
            for (int i = 0; i < rmIndexList.Count; i++)
            {
                trimmedSamples.RemoveRange(rmIndexList[i], sampleCount);
                for (int j = i + 1; j < rmIndexList.Count; j++)
                {
                    rmIndexList[j] -= sampleCount;
                }
            }

            // The new clip is created at FREQUENCY with the old clip's channel count.
            Clip = AudioClip.Create(TRIMMED_CLIP_NAME, trimmedSamples.Count, Clip.channels, FREQUENCY, false);
            Clip.SetData(trimmedSamples.ToArray(), 0);
        }
    }

    /// <summary>
    /// Falls back to Clip, and returns without writing anything when neither is set.
    /// </summary>
    public void Save(string filepath, AudioClip clip = null)
    {
        if (clip == null)
        {
            clip = Clip;
            if (clip == null)
            {
                return;
            }
        }

        string directory = Path.GetDirectoryName(filepath);
        if (!string.IsNullOrEmpty(directory))
        {
            Directory.CreateDirectory(directory);
        }
        FileStream fileStream = new FileStream(filepath, FileMode.Create);

        // Placeholder zeros for the header, which WriteHeader can only fill once the stream length
        // is known.
        byte b = new byte();
        for (int i = 0; i < HEADER_SIZE; i++)
        {
            fileStream.WriteByte(b);
        }
        ConvertAndWrite(fileStream, clip);
        WriteHeader(fileStream, clip);
        fileStream.Close();
    }

    /// <summary>
    /// Root mean square of the values, doubled. Example: a constant 0.25 gives an rms of 0.25 and a
    /// result of 0.5. An empty array gives 0/0, which is NaN.
    /// </summary>
    private float AnalyseVolume(float[] samples)
    {
        float sum = 0;
        for (int i = 0; i < samples.Length; i++)
        {
            sum += samples[i] * samples[i];
        }
        float rms = Mathf.Sqrt(sum / samples.Length);
        return rms * VOLUME_MULTIPLIER;
    }

    private void StopRecord()
    {
        m_IsRecording = false;
        if (m_RecordCoroutine != null)
        {
            StopCoroutine(m_RecordCoroutine);
        }
        // Read before End, which sets the position back to 0.
        int position = Microphone.GetPosition(null);
        Microphone.End(null);
        // TrimEnding reads m_RecordingTime, so it must run before that value is cleared.
        TrimEnding(position);
        m_RecordingTime = 0;
    }

    private IEnumerator RecordCoroutine(int length)
    {
        // Opens a looping buffer of length seconds at 44100 Hz; null selects the default device.
        m_AudioSource.clip = Microphone.Start(null, true, length, FREQUENCY);
        // A position of 0 means the device has not delivered samples yet.
        while (Microphone.GetPosition(null) <= 0)
        {
            // Yield until microphone starts
            yield return null;
        }
        m_AudioSource.Play();
        // Set volume to 0, so that the recording doesn't off-loop on playback
        m_AudioSource.volume = 0;
        m_HasStartedRecording = true;
        m_HasCalledOnCompleteAction = false;
        // Set last, so Update measures the level and counts time only once data is flowing.
        m_IsRecording = true;
    }

    // Trim ending in case the user is pressing the button right before the end of the clip
    private void TrimEnding(int position)
    {
        if (m_AudioSource.clip != null)
        {
            // Example: 2.5 s recorded gives 110250 samples, so a 10 s buffer of 441000 samples is
            // cut to its first 110250. Zero recorded time, as after playback, leaves the clip
            // alone.
            int trimLength = Mathf.CeilToInt(m_RecordingTime * FREQUENCY);
            int offset = 0;
            // A recording longer than the looping buffer has overwritten its start: the buffer holds
            // the last part only, the oldest sample at the write position.
            if (trimLength > m_AudioSource.clip.samples)
            {
                trimLength = m_AudioSource.clip.samples;
                offset = position;
            }
            if (trimLength > 0)
            {
                // clip is too big, trim it
                AudioClip indicatedPart = new AudioClip();
                indicatedPart = AudioClip.Create("Trim", trimLength, m_AudioSource.clip.channels, FREQUENCY, false);
                float[] trimSamples = new float[trimLength];
                m_AudioSource.clip.GetData(trimSamples, offset);
                indicatedPart.SetData(trimSamples, 0);
                m_AudioSource.clip = indicatedPart;
            }
        }
    }

    private void ConvertAndWrite(FileStream fileStream, AudioClip clip)
    {
        // Channel data is interleaved, so the array holds samples × channels values.
        float[] samples = new float[clip.samples * clip.channels];
        clip.GetData(samples, 0);
        Int16[] intData = new Int16[samples.Length];
        Byte[] bytesData = new Byte[samples.Length * 2];
        int value4Rescale = 32767;
        for (int sampleIndex = 0; sampleIndex < samples.Length; sampleIndex++)
        {
            // Scales -1..1 to 16-bit integers, truncating toward zero: 0.5 becomes 16383.
            intData[sampleIndex] = (short)(samples[sampleIndex] * value4Rescale);

            Byte[] byteArr = new Byte[2];
            byteArr = BitConverter.GetBytes(intData[sampleIndex]);
            byteArr.CopyTo(bytesData, sampleIndex * 2);
        }

        fileStream.Write(bytesData, 0, bytesData.Length);
    }

    private void WriteHeader(FileStream fileStream, AudioClip clip)
    {
        int hz = clip.frequency;
        int channels = clip.channels;
        int samples = clip.samples;

        // Writes over the 44 reserved bytes.
        fileStream.Seek(0, SeekOrigin.Begin);

        Byte[] riff = System.Text.Encoding.UTF8.GetBytes("RIFF");
        fileStream.Write(riff, 0, 4);

        // The RIFF size is the whole file minus the 8 bytes of "RIFF" and this field. A one-second
        // mono clip has 88200 data bytes and 88244 bytes in all, so this writes 88236.
        Byte[] chunkSize = BitConverter.GetBytes(fileStream.Length - 8);
        fileStream.Write(chunkSize, 0, 4);

        Byte[] wave = System.Text.Encoding.UTF8.GetBytes("WAVE");
        fileStream.Write(wave, 0, 4);

        Byte[] fmt = System.Text.Encoding.UTF8.GetBytes("fmt ");
        fileStream.Write(fmt, 0, 4);

        // Length of the PCM fmt chunk body.
        Byte[] subChunk1 = BitConverter.GetBytes(16);
        fileStream.Write(subChunk1, 0, 4);

        UInt16 pcmFormat = 1;
        Byte[] audioFormat = BitConverter.GetBytes(pcmFormat);
        fileStream.Write(audioFormat, 0, 2);

        // Only the first two of the int's four bytes are written, matching the size of the field.
        Byte[] numChannels = BitConverter.GetBytes(channels);
        fileStream.Write(numChannels, 0, 2);

        Byte[] sampleRate = BitConverter.GetBytes(hz);
        fileStream.Write(sampleRate, 0, 4);

        // Bytes per second at 16 bits: 44100 Hz stereo gives 44100 × 2 × 2 = 176400.
        Byte[] byteRate = BitConverter.GetBytes(hz * channels * 2);
        fileStream.Write(byteRate, 0, 4);

        UInt16 blockAlign = (ushort)(channels * 2);
        fileStream.Write(BitConverter.GetBytes(blockAlign), 0, 2);

        UInt16 bps = 16;
        Byte[] bitsPerSample = BitConverter.GetBytes(bps);
        fileStream.Write(bitsPerSample, 0, 2);

        Byte[] datastring = System.Text.Encoding.UTF8.GetBytes("data");
        fileStream.Write(datastring, 0, 4);

        // Data chunk size: samples × channels × 2 bytes.
        Byte[] subChunk2 = BitConverter.GetBytes(samples * channels * 2);
        fileStream.Write(subChunk2, 0, 4);
    }
}
