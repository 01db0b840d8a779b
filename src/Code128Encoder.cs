using System.Collections.Generic;

/// <summary>
/// Prepares Code 128 data for the ESC/POS GS k 73 command, which takes the code set in the data.
/// </summary>
internal class Code128Encoder
{
    /// <summary>
    /// Returns "{B" and the data with each '{' doubled, e.g. "A{1" gives "{BA{{1". Returns null
    /// when a byte has no code set B value, that is below 0x20 or above 0x7F.
    /// </summary>
    public static byte[] EncodeCodeSetB(byte[] data)
    {
        List<byte> list = new List<byte> { (byte)'{', (byte)'B' };
        foreach (byte b in data)
        {
            if (b < 0x20 || b > 0x7F)
            {
                return null;
            }
            list.Add(b);
            if (b == (byte)'{')
            {
                list.Add(b);
            }
        }
        return list.ToArray();
    }
}
