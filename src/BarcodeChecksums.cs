/*
 * Computes barcode check values: a 3-1 weighted mod-10 digit, a position-weighted mod-103 sum, and
 * two chained mod-47 checks, the second covering the data plus the first.
 */
using System.Collections.Generic;

internal static class BarcodeChecksums
{
    /// <summary>
    /// Reads the first length bytes as ASCII digits, weighting the rightmost 3 and alternating with
    /// 1 leftward; for "12", 2*3+1=7 and 10-7=3, giving '3'. Short data yields byte 0, not '0'.
    /// </summary>
    internal static byte Mod10CheckDigit(byte[] data, int length)
    {
        if (data.Length < length)
        {
            return 0;
        }
        int result = 0;
        int lastIndex = length - 1;
        for (int i = lastIndex; i >= 0; i--)
        {
            if ((i + lastIndex % 2) % 2 == 0)
            {
                result += (data[i] - 48) * 3;
            }
            else
            {
                result += data[i] - 48;
            }
        }
        if ((result %= 10) != 0)
        {
            result = 10 - result;
        }
        result += 48;
        return (byte)result;
    }

    /// <summary>
    /// Element 0 counts once and element i counts i times; an empty list throws on data[0].
    /// </summary>
    internal static byte Mod103Checksum(List<byte> data)
    {
        int sum = 0;
        sum += data[0];
        for (int i = 1; i < data.Count; i++)
        {
            sum += data[i] * i;
        }
        sum %= 103;
        return (byte)sum;
    }

    internal static byte[] ComputeCode93Checks(List<byte> data)
    {
        List<byte> list = new List<byte>();
        list.Add(ComputeCheckC(data));
        List<byte> list2 = new List<byte>();
        list2.AddRange(data);
        list2.AddRange(list);
        list.Add(ComputeCheckK(list2));
        return list.ToArray();
    }

    /// <summary>
    /// Skips element 0; weights cycle 1 to 20 counting from the right end, while ComputeCheckK
    /// cycles 1 to 15.
    /// </summary>
    private static byte ComputeCheckC(List<byte> data)
    {
        int sum = 0;
        for (int i = 1; i < data.Count; i++)
        {
            sum += data[i] * ((data.Count - i - 1) % 20 + 1);
        }
        sum %= 47;
        return (byte)sum;
    }

    private static byte ComputeCheckK(List<byte> data)
    {
        int sum = 0;
        for (int i = 1; i < data.Count; i++)
        {
            sum += data[i] * ((data.Count - i - 1) % 15 + 1);
        }
        sum %= 47;
        return (byte)sum;
    }
}
