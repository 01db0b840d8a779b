/// <summary>
/// The fmt and data chunk values of a WAVE file, as WaveFileParser reads them.
/// </summary>
internal class WaveData
{
    public int FMTChunkSize { get; set; }
    public WaveFormatTags FormatID { get; set; }
    public int Channel { get; set; }
    public int SamplesPerSec { get; set; }
    public int BytePerSecond { get; set; }
    public int BlockSize { get; set; }
    public int BitsPerSample { get; set; }
    public int DATAChunkSize { get; set; }
    public byte[] Data { get; set; }
    public int DurationMilSec { get; set; }
}
