/*
 * Records the audio passing through this GameObject's filter chain into a 16-bit PCM WAV file.
 * Unity calls OnAudioFilterRead on the audio thread, which hands each buffer to OnRecordAudioData.
 * While recording is on, the first buffer creates the file with a 44-byte header whose size fields
 * are zero, and each buffer after that is converted to shorts and appended.
 * TryCompensateBlankVoice compares wall-clock time with the length of one buffer and writes zero
 * bytes over long gaps between callbacks. startRecordAudio sets the flag and the first timestamp,
 * and stopRecordAudio pads the last gap, writes both sizes into the header and closes the file.
 */
using UnityEngine;
using System.IO;
using System;
using System.Runtime.CompilerServices;
using System.Text;

public class RecordAudioListener : MonoBehaviour
{
    public string audioFilePath;
    public int sampleRate;
    public AudioEngineType audioType = AudioEngineType.AudioEngineTypeUnity;

    bool isRecordingAudio = false;
    FileStream mFileStream;
    short[] mCacheSamplesOutput;
    int audioChannel = 0;
    private int dataLength = 0;
    private long lastAudioTimeStamp = 0;
    private DateTime baseTime;
    
    /// <summary>
    /// Caps how many buffer periods of silence go into one Write call, so no single zero array
    /// covers more than 1000 buffers.
    /// </summary>
    private int maxBlankLength
    {
        get { return 1000; }
    }

    void Awake()
    {
        audioFilePath = Application.persistentDataPath + "/outputVoice.wav";
        // Timestamps are milliseconds since this base, read from DateTime.Now in both
        // startRecordAudio and TryCompensateBlankVoice, so differences between them are
        // consistent.
        baseTime = new DateTime(1970, 1, 1, 0, 0, 0, 0);
        sampleRate = AudioSettings.GetConfiguration().sampleRate;
    }
    
    void OnAudioFilterRead(float[] data, int channels)
    {
        OnRecordAudioData(data, channels);
    }
    
    void initAndWriteAudioFileHeader()
    {
        // audioChannel comes only from the audio callback, and a header with zero channels would
        // give zero blockAlign and byteRate.
        if (audioChannel == 0)
        {
            Debug.Log("initAndWriteAudioFileHeader >> audioChannel=" + audioChannel);
            return;
        }

        try
        {
            Debug.Log("initAndWriteAudioFileHeader >> audioFilePath=" + audioFilePath);
            try
            {
                if (File.Exists(audioFilePath))
                {
                    File.Delete(audioFilePath);
                    Debug.Log("initAndWriteAudioFileHeader >> File.Delete=" + audioFilePath);
                }
                Debug.Log("initAndWriteAudioFileHeader >> sampleRate=" + sampleRate);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            // The header written below is 12 + 24 + 8 = 44 bytes, which stopRecordAudio relies on.
            // For stereo at 48000 Hz, blockAlign = 16*2/8 = 4 and byteRate = 48000*16*2/8 =
            // 192000.
            mFileStream = File.Create(audioFilePath);
            // 采样位数
            Int16 bitsPerSample = 16;
            // 数据块对齐单位(包含所有通道上对一个采样位的字节数)
            Int16 blockAlign = (Int16)(bitsPerSample * audioChannel / 8);
            // 音频数据传送速率 (采样频率*通道数*每次采样得到的样本数据位数/8)
            int byteRate = sampleRate * bitsPerSample * audioChannel / 8;
            // 写入wav文件头
            mFileStream.Write(Encoding.Default.GetBytes("RIFF"), 0, 4);   // 资源交换文件
            // Left zero here and filled in at offset 4 by stopRecordAudio once the length is
            // known.
            mFileStream.Write(new byte[4], 0, 4);          // 包括本身在内地整个文件地大小
            mFileStream.Write(Encoding.Default.GetBytes("WAVE"), 0, 4); // WAVE文件标记
            mFileStream.Write(Encoding.Default.GetBytes("fmt "), 0, 4); // 波形格式标志
            mFileStream.Write(BitConverter.GetBytes(16), 0, 4);       // 过滤字节，一般为 0x00000010
            mFileStream.Write(BitConverter.GetBytes((Int16)1), 0, 2); // 格式种类，1 为 PCM
            mFileStream.Write(BitConverter.GetBytes((Int16)audioChannel), 0, 2);        // 通道数，单声道为 1，双声道为 2
            mFileStream.Write(BitConverter.GetBytes(sampleRate), 0, 4);      // 采样率，以 Hz 为单位
            mFileStream.Write(BitConverter.GetBytes(byteRate), 0, 4);  // 波形数据传输率  (每秒平均字节数)
            mFileStream.Write(BitConverter.GetBytes(blockAlign), 0, 2);       // 数据块对齐单位(每个采样需要的字节数)
            mFileStream.Write(BitConverter.GetBytes(bitsPerSample), 0, 2);     // 每个采样存储的 bit 数，8bit、16bit、32bit 等  
            mFileStream.Write(Encoding.Default.GetBytes("data"), 0, 4);
            // Filled in at offset 40 by stopRecordAudio.
            mFileStream.Write(new byte[4], 0, 4);          // 音频数据大小
        }
        catch (Exception e)
        {
            Debug.Log("写入音频文件失败，Error! " + e);
        }
    }

    /// <summary>
    /// 录制音频回调
    /// Runs on the audio thread; it and stopRecordAudio hold the same lock, so a stop waits for the
    /// samples being written.
    /// </summary>
    [MethodImpl(MethodImplOptions.Synchronized)]
    public void OnRecordAudioData(float[] data, int channels)
    {               
        // Stored on every callback, even when not recording, so the header and the gap arithmetic
        // use the latest buffer shape.
        audioChannel = channels;
        dataLength = data.Length;
        if (audioType == AudioEngineType.AudioEngineTypeUnity && isRecordingAudio == true)
        {
            if (mFileStream == null)
            {
                Debug.Log("OnRecordAudioData:initAndWriteAudioFileHeader");   
                initAndWriteAudioFileHeader();
                Debug.Log("创建音频文件完成： File.Exists=" + File.Exists(audioFilePath));
            }
            
            if (mCacheSamplesOutput == null)
            {
                // Sized once, from the first buffer after the cache is created, and the loop below
                // writes the whole cache on each call.
                mCacheSamplesOutput = new short[data.Length];
            }
            // Runs before this buffer is written, so the silence lands where the gap in the
            // timeline was.
            TryCompensateBlankVoice();
            Encode(data, mCacheSamplesOutput); 

            for (int i = 0, n = mCacheSamplesOutput.Length; i < n; ++i)
            {
                // out 赋值到录音
                short sample = mCacheSamplesOutput[i];
                mFileStream.Write(BitConverter.GetBytes(sample), 0, 2);
            }
        }
    }

    private void TryCompensateBlankVoice()
    {
        var standardTimeDiffRatio = 10;
        var elapsedTs = DateTime.Now - baseTime;

        long elapsedTimeInMs = (long) elapsedTs.TotalMilliseconds;
        // For example, 2048 interleaved floats in 2 channels at 48000 Hz give 1024 frames, so
        // 1024*1000/48000 ≈ 21.33 ms. The channel division is integer division.
        double periodInMs = (dataLength / audioChannel) * 1000d / sampleRate;
        long diff = elapsedTimeInMs - lastAudioTimeStamp;

        // The timestamp is reset to 0 on stop, so a value above 1 means recording has started.
        // With a 21.33 ms period, a gap must exceed 213 ms. A 500 ms gap gives times =
        // (long)(23.44+0.5) = 23 buffers, which is 23*2048*2 = 94208 zero bytes.
        if (lastAudioTimeStamp > 1 && diff > standardTimeDiffRatio * periodInMs)
        {
            long times = (long) (diff / periodInMs + 0.5);
            Debug.Log("compensate voice for " + times + " times, diff: " + diff + ", periodInMs: " + periodInMs);

            while (times > 0)
            {
                if (times < maxBlankLength)
                {
                    // Each missing buffer is dataLength samples of 2 bytes each.
                    mFileStream.Write(new byte[times * dataLength * 2], 0, (int) times * dataLength * 2);
                    times = 0;
                }
                else
                {
                    mFileStream.Write(new byte[maxBlankLength * dataLength * 2], 0, maxBlankLength * dataLength * 2);
                    times -= maxBlankLength;
                }
            }

        }

        // Updated on every call, so the next gap is measured from this buffer.
        lastAudioTimeStamp = elapsedTimeInMs;
    }

    // Convert the unity audio array into a 16-bit sample array
    void Encode(float[] inSamples, short[] outSamples)
    {
        for (int i = 0, n = inSamples.Length; i < n; ++i)
        {
            // Maps the float range -1..1 onto -32767..32767.
            outSamples[i] = (short) (inSamples[i] * 32767);
        }
    }

    public void setAudioType(AudioEngineType type)
    {
        // The type changes only while it is still Default, so once it is set, later calls are
        // ignored.
        if (audioType == AudioEngineType.AudioEngineTypeDefault)
        {
            audioType = type;
            sampleRate = AudioSettings.GetConfiguration().sampleRate;
        }
    }

    public void startRecordAudio()
    {
        if (audioType == AudioEngineType.AudioEngineTypeUnity)
        {
            if (isRecordingAudio == true)
            {
                return;
            }
            isRecordingAudio = true;
            var ts = DateTime.Now - baseTime;
            // Seeds the timestamp, so a long delay before the first buffer is also padded with
            // silence.
            lastAudioTimeStamp = (long) ts.TotalMilliseconds;
            Debug.Log("startRecordAudio: audioFilePath= " + audioFilePath);        
        }
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void stopRecordAudio()
    {
        Debug.Log("stopRecordAudio 音频文件路径：" + audioFilePath);
        Debug.Log("stopRecordAudio 音频文件存在：" + File.Exists(audioFilePath));

        if (audioType == AudioEngineType.AudioEngineTypeUnity)
        {            
            isRecordingAudio = false;

            // The gap between the last callback and the stop is padded before the sizes are
            // written, so the file length matches the time recorded. Without a file (no audio
            // callback since the start) there is nothing to pad.
            if (mFileStream != null)
                TryCompensateBlankVoice();
            // Cleared so the lastAudioTimeStamp > 1 check blocks padding until the next start.
            lastAudioTimeStamp = 0;

            if (mFileStream != null)
            {
                long fileLength = mFileStream.Length;
                // The RIFF size excludes its own 8-byte id and size field, and the data size
                // excludes the 44-byte header. For example, a 192044-byte file gives 192036 and
                // 192000.
                int totalAudioLen = (int)fileLength - 8;
                int totalDataLen = (int)fileLength - 44;

                mFileStream.Seek(4, SeekOrigin.Begin);
                mFileStream.Write(BitConverter.GetBytes(totalAudioLen), 0, 4);
                mFileStream.Seek(40, SeekOrigin.Begin);
                mFileStream.Write(BitConverter.GetBytes(totalDataLen), 0, 4);

                Debug.Log("stopRecordAudio 音频文件length：" + mFileStream.Length);
                
                mFileStream.Close();
                mFileStream.Dispose();
                // Cleared so the first buffer of the next recording deletes the file and writes a
                // new header.
                mFileStream = null;
            }
        }
    }
   
    void OnDestroy()
    {
        stopRecordAudio();
        // stopRecordAudio skips its finalizing block when audioType is not Unity, so in that case
        // the stream is only closed here, with the header sizes still zero.
        if (mFileStream != null)
        {
            mFileStream.Close();
            mFileStream.Dispose();
            mFileStream = null;
        }
    }
    
   
}
