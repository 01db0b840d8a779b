using System.Collections.Generic;
using System.Text;

/// <summary>
/// Builds Code 39 patterns of N/W letters, one 10-letter group per character. Upper case means a
/// bar and lower case a space; N means narrow and W means wide.
/// </summary>
internal class Code39Barcode : BarcodeBase
{
    /// <summary>
    /// A new dictionary is built on every access, so lookups inside loops allocate each time.
    /// </summary>
    private static Dictionary<byte, string> CharacterPatterns
    {
        get
        {
            return new Dictionary<byte, string> {
                { (byte)' ', "NwWnNnWnNn" },
                { (byte)'$', "NwNwNwNnNn" },
                { (byte)'%', "NnNwNwNwNn" },
                { (byte)'+', "NwNnNwNwNn" },
                { (byte)'-', "NwNnNnWnWn" },
                { (byte)'.', "WwNnNnWnNn" },
                { (byte)'/', "NwNwNnNwNn" },
                { (byte)'0', "NnNwWnWnNn" },
                { (byte)'1', "WnNwNnNnWn" },
                { (byte)'2', "NnWwNnNnWn" },
                { (byte)'3', "WnWwNnNnNn" },
                { (byte)'4', "NnNwWnNnWn" },
                { (byte)'5', "WnNwWnNnNn" },
                { (byte)'6', "NnWwWnNnNn" },
                { (byte)'7', "NnNwNnWnWn" },
                { (byte)'8', "WnNwNnWnNn" },
                { (byte)'9', "NnWwNnWnNn" },
                { (byte)'A', "WnNnNwNnWn" },
                { (byte)'B', "NnWnNwNnWn" },
                { (byte)'C', "WnWnNwNnNn" },
                { (byte)'D', "NnNnWwNnWn" },
                { (byte)'E', "WnNnWwNnNn" },
                { (byte)'F', "NnWnWwNnNn" },
                { (byte)'G', "NnNnNwWnWn" },
                { (byte)'H', "WnNnNwWnNn" },
                { (byte)'I', "NnWnNwWnNn" },
                { (byte)'J', "NnNnWwWnNn" },
                { (byte)'K', "WnNnNnNwWn" },
                { (byte)'L', "NnWnNnNwWn" },
                { (byte)'M', "WnWnNnNwNn" },
                { (byte)'N', "NnNnWnNwWn" },
                { (byte)'O', "WnNnWnNwNn" },
                { (byte)'P', "NnWnWnNwNn" },
                { (byte)'Q', "NnNnNnWwWn" },
                { (byte)'R', "WnNnNnWwNn" },
                { (byte)'S', "NnWnNnWwNn" },
                { (byte)'T', "NnNnWnWwNn" },
                { (byte)'U', "WwNnNnNnWn" },
                { (byte)'V', "NwWnNnNnWn" },
                { (byte)'W', "WwWnNnNnNn" },
                { (byte)'X', "NwNnWnNnWn" },
                { (byte)'Y', "WwNnWnNnNn" },
                { (byte)'Z', "NwWnWnNnNn" },
            };
        }
    }

    /// <summary>
    /// Module width in dots for each width setting. Each wide entry is 2 to 3 times the narrow
    /// entry for the same setting.
    /// </summary>
    private static Dictionary<MivaDex.StarIOExtension.BarcodeWidth, int> WideModuleWidths
    {
        get
        {
            return new Dictionary<MivaDex.StarIOExtension.BarcodeWidth, int> {
                { MivaDex.StarIOExtension.BarcodeWidth.Mode1, 6 },
                { MivaDex.StarIOExtension.BarcodeWidth.Mode2, 9 },
                { MivaDex.StarIOExtension.BarcodeWidth.Mode3, 12 },
                { MivaDex.StarIOExtension.BarcodeWidth.Mode4, 5 },
                { MivaDex.StarIOExtension.BarcodeWidth.Mode5, 8 },
                { MivaDex.StarIOExtension.BarcodeWidth.Mode6, 10 },
                { MivaDex.StarIOExtension.BarcodeWidth.Mode7, 4 },
                { MivaDex.StarIOExtension.BarcodeWidth.Mode8, 6 },
                { MivaDex.StarIOExtension.BarcodeWidth.Mode9, 8 },
                { MivaDex.StarIOExtension.BarcodeWidth.ExtMode1, 6 },
                { MivaDex.StarIOExtension.BarcodeWidth.ExtMode2, 9 },
                { MivaDex.StarIOExtension.BarcodeWidth.ExtMode3, 12 },
                { MivaDex.StarIOExtension.BarcodeWidth.ExtMode4, 5 },
                { MivaDex.StarIOExtension.BarcodeWidth.ExtMode5, 8 },
                { MivaDex.StarIOExtension.BarcodeWidth.ExtMode6, 10 },
                { MivaDex.StarIOExtension.BarcodeWidth.ExtMode7, 4 },
                { MivaDex.StarIOExtension.BarcodeWidth.ExtMode8, 6 },
                { MivaDex.StarIOExtension.BarcodeWidth.ExtMode9, 8 },
            };
        }
    }

    private static Dictionary<MivaDex.StarIOExtension.BarcodeWidth, int> NarrowModuleWidths
    {
        get
        {
            return new Dictionary<MivaDex.StarIOExtension.BarcodeWidth, int> {
                { MivaDex.StarIOExtension.BarcodeWidth.Mode1, 2 },
                { MivaDex.StarIOExtension.BarcodeWidth.Mode2, 3 },
                { MivaDex.StarIOExtension.BarcodeWidth.Mode3, 4 },
                { MivaDex.StarIOExtension.BarcodeWidth.Mode4, 2 },
                { MivaDex.StarIOExtension.BarcodeWidth.Mode5, 3 },
                { MivaDex.StarIOExtension.BarcodeWidth.Mode6, 4 },
                { MivaDex.StarIOExtension.BarcodeWidth.Mode7, 2 },
                { MivaDex.StarIOExtension.BarcodeWidth.Mode8, 3 },
                { MivaDex.StarIOExtension.BarcodeWidth.Mode9, 4 },
                { MivaDex.StarIOExtension.BarcodeWidth.ExtMode1, 2 },
                { MivaDex.StarIOExtension.BarcodeWidth.ExtMode2, 3 },
                { MivaDex.StarIOExtension.BarcodeWidth.ExtMode3, 4 },
                { MivaDex.StarIOExtension.BarcodeWidth.ExtMode4, 2 },
                { MivaDex.StarIOExtension.BarcodeWidth.ExtMode5, 3 },
                { MivaDex.StarIOExtension.BarcodeWidth.ExtMode6, 4 },
                { MivaDex.StarIOExtension.BarcodeWidth.ExtMode7, 2 },
                { MivaDex.StarIOExtension.BarcodeWidth.ExtMode8, 3 },
                { MivaDex.StarIOExtension.BarcodeWidth.ExtMode9, 4 },
            };
        }
    }

    public Code39Barcode(int value)
        : base(value)
    {
    }

    internal override void PrepareData(byte[] data, MivaDex.StarIOExtension.BarcodeWidth width)
    {
        this.EncodeBars(data, width, false);
    }

    protected override string BuildPattern(byte[] data)
    {
        StringBuilder stringBuilder = new StringBuilder();
        // The same start/stop pattern wraps the data on both ends. It is not a key of the
        // character table, so '*' in the data is rejected.
        stringBuilder.Append("NwNnWnWnNn");
        byte[] array = data;
        for (int i = 0; i < array.Length; i++)
        {
            byte key = array[i];
            // Any byte missing from the table, including lower-case letters, makes the whole
            // pattern null instead of skipping that byte.
            if (!Code39Barcode.CharacterPatterns.ContainsKey(key))
            {
                return null;
            }
            string value = Code39Barcode.CharacterPatterns[key];
            stringBuilder.Append(value);
        }
        stringBuilder.Append("NwNnWnWnNn");
        return stringBuilder.ToString();
    }

    protected override int AlignmentWriter(MivaDex.StarIOExtension.BarcodeWidth barcodeWidth)
    {
        return this.LookupWidth(barcodeWidth, Code39Barcode.WideModuleWidths);
    }

    protected override int AbsolutePositionWriter(MivaDex.StarIOExtension.BarcodeWidth barcodeWidth)
    {
        return this.LookupWidth(barcodeWidth, Code39Barcode.NarrowModuleWidths);
    }

    protected override int[] GetBarLengths(byte[] data)
    {
        return BarcodeBase.ComputeBarLengths(data, data.Length);
    }

    /// <summary>
    /// Maps full ASCII onto the Code 39 set using '%' escapes, so each input byte becomes one or
    /// two output bytes. The returned length can be up to twice the input length.
    /// </summary>
    internal static byte[] EncodeExtended(byte[] data)
    {
        List<byte> list = new List<byte>();
        byte[] array = data;
        for (int i = 0; i < array.Length; i++)
        {
            byte b = array[i];
            byte[] array2 = Code39Barcode.EscapeCharacter(b);
            list.AddRange(array2);
        }
        return list.ToArray();
    }

    private static byte[] EscapeCharacter(byte next)
    {
        List<byte> list = new List<byte>();
        // '%' itself is the escape character, so it is sent as the pair "%0".
        if (next == 37)
        {
            list.Add(37);
            list.Add(48);
        }
        else if (next == 127)
        {
            list.Add(37);
            list.Add(53);
        }
        else if (0 <= next && next <= 31)
        {
            list.Add(37);
            list.Add((byte)(next + 64));
        }
        else
        {
            // Every other byte passes through unchanged, including lower case, which BuildPattern
            // then rejects.
            list.Add(next);
        }
        return list.ToArray();
    }
}
