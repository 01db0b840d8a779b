/*
 * Parses a RIFF WAVE byte array into a WaveData object, which is exposed through Header. Load
 * checks for the RIFF and WAVE tags and reads the format fields one after another after the first
 * fmt tag. It then takes the sample bytes after the first data tag and derives the duration from
 * them. Header is reset to an empty WaveData before parsing, so after a thrown exception it is
 * empty rather than holding the previous result.
 */
using System;
using System.Linq;
using System.Text;

internal class WaveFileParser
{
    private static readonly string strRIFF = "RIFF";
    private static readonly string strWAVE = "WAVE";
    private static readonly string strFMT = "FMT ";
    private static readonly string strDATA = "DATA";

    private WaveData mWaveFileData;

    public WaveData Header
    {
        get { return mWaveFileData; }
        set { mWaveFileData = value; }
    }

    public WaveFileParser()
    {
        this.Header = new WaveData();
    }

    public void Load(byte[] data)
    {
        this.Header = new WaveData();

        WaveData fileData = new WaveData();
        // ASCII decoding yields one character per byte, so an index found in this string is also
        // the byte index in data.
        string dataStr = Encoding.ASCII.GetString(data);

        if (!dataStr.Contains(strRIFF))
        {
            throw new System.IO.InvalidDataException("Not a WAVE file data. (No RIFF Header)");
        }

        if (!dataStr.Contains(strWAVE))
        {
            throw new System.IO.InvalidDataException("Not a WAVE file data. (No WAVE Header)");
        }

        // The uppercase search finds the chunk tag in any letter case, while the RIFF and WAVE
        // checks above are case-sensitive; only the first match is used.
        int fmtIndex = dataStr.ToUpper().IndexOf(strFMT);
        if (fmtIndex < 0)
        {
            throw new System.IO.InvalidDataException("Not a WAVE file data. (No FMT Header)");
        }

        // The fields follow the tag back to back: size 4 bytes, format 2, channels 2, rate 4,
        // bytes per second 4, block size 2 and bits per sample 2. If fewer bytes remain than a
        // field needs, BitConverter throws.
        int index = fmtIndex + strFMT.Length;

        // FMTチャンクサイズ取得
        fileData.FMTChunkSize = BitConverter.ToInt32(data.Skip(index).Take(4).ToArray(), 0);
        index += 4;

        // フォーマットタイプ取得
        int formatTypeInt = BitConverter.ToInt16(data.Skip(index).Take(2).ToArray(), 0);
        fileData.FormatID = GetFormatType(formatTypeInt);
        index += 2;

        // チャンネル数取得
        fileData.Channel = BitConverter.ToInt16(data.Skip(index).Take(2).ToArray(), 0);
        index += 2;

        // サンプリング周波数取得
        fileData.SamplesPerSec = BitConverter.ToInt32(data.Skip(index).Take(4).ToArray(), 0);
        index += 4;

        // データ速度(バイト/秒)
        fileData.BytePerSecond = BitConverter.ToInt32(data.Skip(index).Take(4).ToArray(), 0);
        index += 4;

        // ブロックサイズ
        fileData.BlockSize = BitConverter.ToInt16(data.Skip(index).Take(2).ToArray(), 0);
        index += 2;

        // サンプルあたりのビット数
        fileData.BitsPerSample = BitConverter.ToInt16(data.Skip(index).Take(2).ToArray(), 0);

        int dataIndex = dataStr.ToUpper().IndexOf(WaveFileParser.strDATA);
        if (dataIndex < 0)
        {
            throw new System.IO.InvalidDataException("Not a WAVE file data. (No DATA Header)");
        }

        // Data keeps at most the declared size; if the file ends sooner, the shorter remainder is
        // taken without an error.
        index = dataIndex + WaveFileParser.strDATA.Length;

        // dataチャンクサイズ
        int dataSize = BitConverter.ToInt32(data.Skip(index).Take(4).ToArray(), 0);
        fileData.DATAChunkSize = dataSize;
        index += 4;

        // 実データ
        fileData.Data = data.Skip(index).Take(dataSize).ToArray();

        // For example, an 88200-byte data chunk at 44100 bytes per second gives 2000 ms.
        fileData.DurationMilSec = (int)(((double)fileData.DATAChunkSize / (double)fileData.BytePerSecond) * 1000.0);

        this.Header = fileData;
    }

    /// <summary>
    /// Any code other than 1, 2, 5, 6 or 7 maps to Unknown.
    /// </summary>
    private WaveFormatTags GetFormatType(int formatType)
    {
        WaveFormatTags wfType = WaveFormatTags.Unknown;

        switch (formatType)
        {
            case 1:
                wfType = WaveFormatTags.LinearPCM;
                break;
            case 2:
                wfType = WaveFormatTags.MicorosSoftADPCM;
                break;
            case 5:
                wfType = WaveFormatTags.InterCoreADPCM;
                break;
            case 6:
                wfType = WaveFormatTags.ITU_TCG711_a_Law;
                break;
            case 7:
                wfType = WaveFormatTags.ITU_TCG711_Mu_Law;
                break;
            default:
                wfType = WaveFormatTags.Unknown;
                break;
        }

        return wfType;
    }
}
