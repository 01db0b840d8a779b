/// <summary>
/// The WAVE format tags WaveFileParser tells apart; any other tag is Unknown.
/// </summary>
internal enum WaveFormatTags
{
    Unknown,
    LinearPCM,
    MicorosSoftADPCM,
    InterCoreADPCM,
    ITU_TCG711_a_Law,
    ITU_TCG711_Mu_Law
}
