/*
 * Turns bytes into a Code 39 style pattern string for the shared base barcode encoder. PrepareData
 * hands the data to the base EncodeBars. The overrides supply the pattern, the narrow and wide
 * module widths looked up from the per-mode tables, and human-readable characters that are the
 * data unchanged. EncodeExtended is a separate step that rewrites '%', DEL and control bytes as
 * two-byte sequences before encoding.
 */
using System.Collections.Generic;
using System.Text;
using MivaDex.StarIOExtension;

internal class Code39Barcode : BarcodeBase
{
    /// <summary>
    /// Each pattern is ten letters alternating upper- and lowercase, each an N or a W. Only digits,
    /// uppercase letters, space and six symbols have entries. A new dictionary is built on every
    /// access, and BuildPattern reads it twice per byte.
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
    /// Each ExtMode entry repeats the Mode entry with the same number. Against the narrow table
    /// below, the wide-to-narrow ratio is 3:1 for Modes 1 to 3, 2:1 for Modes 7 to 9, and about
    /// 2.5:1 for Modes 4 to 6 (5:2, 8:3, 10:4).
    /// </summary>
    private static Dictionary<BarcodeWidth, int> WideModuleWidths
    {
        get
        {
            return new Dictionary<BarcodeWidth, int> {
                { BarcodeWidth.Mode1, 6 },
                { BarcodeWidth.Mode2, 9 },
                { BarcodeWidth.Mode3, 12 },
                { BarcodeWidth.Mode4, 5 },
                { BarcodeWidth.Mode5, 8 },
                { BarcodeWidth.Mode6, 10 },
                { BarcodeWidth.Mode7, 4 },
                { BarcodeWidth.Mode8, 6 },
                { BarcodeWidth.Mode9, 8 },
                { BarcodeWidth.ExtMode1, 6 },
                { BarcodeWidth.ExtMode2, 9 },
                { BarcodeWidth.ExtMode3, 12 },
                { BarcodeWidth.ExtMode4, 5 },
                { BarcodeWidth.ExtMode5, 8 },
                { BarcodeWidth.ExtMode6, 10 },
                { BarcodeWidth.ExtMode7, 4 },
                { BarcodeWidth.ExtMode8, 6 },
                { BarcodeWidth.ExtMode9, 8 },
            };
        }
    }

    /// <summary>
    /// Narrow widths run 2, 3, 4 within each group of three modes; read them with the wide table
    /// above to get the ratio for a mode.
    /// </summary>
    private static Dictionary<BarcodeWidth, int> NarrowModuleWidths
    {
        get
        {
            return new Dictionary<BarcodeWidth, int> {
                { BarcodeWidth.Mode1, 2 },
                { BarcodeWidth.Mode2, 3 },
                { BarcodeWidth.Mode3, 4 },
                { BarcodeWidth.Mode4, 2 },
                { BarcodeWidth.Mode5, 3 },
                { BarcodeWidth.Mode6, 4 },
                { BarcodeWidth.Mode7, 2 },
                { BarcodeWidth.Mode8, 3 },
                { BarcodeWidth.Mode9, 4 },
                { BarcodeWidth.ExtMode1, 2 },
                { BarcodeWidth.ExtMode2, 3 },
                { BarcodeWidth.ExtMode3, 4 },
                { BarcodeWidth.ExtMode4, 2 },
                { BarcodeWidth.ExtMode5, 3 },
                { BarcodeWidth.ExtMode6, 4 },
                { BarcodeWidth.ExtMode7, 2 },
                { BarcodeWidth.ExtMode8, 3 },
                { BarcodeWidth.ExtMode9, 4 },
            };
        }
    }

    public Code39Barcode(int value)
        : base(value)
    {
    }

    internal override void PrepareData(byte[] data, BarcodeWidth width)
    {
        this.EncodeBars(data, width, false);
    }

    protected override string BuildPattern(byte[] data)
    {
        StringBuilder stringBuilder = new StringBuilder();
        // Every result starts and ends with this fixed pattern, which has no table entry, so n
        // input bytes give (n+2)*10 letters.
        stringBuilder.Append("NwNnWnWnNn");
        for (int i = 0; i < data.Length; i++)
        {
            byte key = data[i];
            // Any byte without an entry, lowercase letters included, makes the whole result null
            // instead of being skipped, so callers get no partial pattern.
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

    protected override int GetWideModuleWidth(BarcodeWidth barcodeWidth)
    {
        return this.LookupWidth(barcodeWidth, Code39Barcode.WideModuleWidths);
    }

    protected override int GetNarrowModuleWidth(BarcodeWidth barcodeWidth)
    {
        return this.LookupWidth(barcodeWidth, Code39Barcode.NarrowModuleWidths);
    }

    protected override int[] GetHriCharacters(byte[] data)
    {
        // Passes the full data length, so the HRI text spans every input byte and does not include
        // the fixed frame pattern.
        return BarcodeBase.CopyHriCharacters(data, data.Length);
    }

    /// <summary>
    /// Each input byte becomes one or two output bytes in the same order, so the output is at most
    /// twice the input length.
    /// </summary>
    internal static byte[] EncodeExtended(byte[] data)
    {
        List<byte> list = new List<byte>();
        for (int i = 0; i < data.Length; i++)
        {
            list.AddRange(Code39Barcode.EscapeCharacter(data[i]));
        }
        return list.ToArray();
    }

    /// <summary>
    /// Escapes with a '%' prefix: '%' becomes "%0", DEL (127) becomes "%5", and control byte b
    /// becomes '%' followed by b+64, so tab (9) becomes "%I" and NUL becomes "%@". All other bytes
    /// are copied unchanged.
    /// </summary>
    private static byte[] EscapeCharacter(byte next)
    {
        List<byte> list = new List<byte>();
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
            list.Add(next);
        }
        return list.ToArray();
    }
}
