/*
 * Translates a CodePageType into the byte a printer expects for selecting a character table, and
 * appends the selection sequence to the caller's command list. There are two sequence shapes: a
 * four-byte Esc Gs 116 n and a three-byte Esc 116 n. Each has its own lookup table plus a legacy
 * table with different numbers. Each method builds its dictionary afresh on every call and indexes
 * it directly, so a CodePageType with no entry throws KeyNotFoundException and no bytes are
 * appended. Callers pick whichever method matches the printer's command set.
 */
using System.Collections.Generic;
using MivaDex.StarIOExtension;

class CodePageCommands
{
    /// <summary>
    /// Looks up n in a table that covers every listed CodePageType with a distinct-looking number,
    /// then writes Esc Gs 116 n.
    /// </summary>
    public static void AppendGsCodePage(List<byte> commands, CodePageType codePageType)
    {
        // Several keys share a value: CP999 and CP1252 both map to 32, so the printer receives an
        // identical command for either. Blank maps to 0xFF here, which is the only difference from
        // the legacy table below.
        Dictionary<CodePageType, byte> codeTable = new Dictionary<CodePageType, byte>
        {
            {CodePageType.CP437, 1},
            {CodePageType.CP737, 15},
            {CodePageType.CP772, 19},
            {CodePageType.CP774, 20},
            {CodePageType.CP851, 16},
            {CodePageType.CP852, 5},
            {CodePageType.CP855, 11},
            {CodePageType.CP857, 12},
            {CodePageType.CP858, 4},
            {CodePageType.CP860, 6},
            {CodePageType.CP861, 7},
            {CodePageType.CP862, 13},
            {CodePageType.CP863, 8},
            {CodePageType.CP864, 14},
            {CodePageType.CP865, 9},
            {CodePageType.CP866, 10},
            {CodePageType.CP869, 17},
            {CodePageType.CP874, 21},
            {CodePageType.CP928, 18},
            {CodePageType.CP932, 2},
            {CodePageType.CP998, 0},
            {CodePageType.CP999, 32},
            {CodePageType.CP1001, 0x48},
            {CodePageType.CP1250, 33},
            {CodePageType.CP1251, 34},
            {CodePageType.CP1252, 32},
            {CodePageType.CP2001, 0x49},
            {CodePageType.CP3001, 0x4A},
            {CodePageType.CP3002, 0x4B},
            {CodePageType.CP3011, 0x4C},
            {CodePageType.CP3012, 0x4D},
            {CodePageType.CP3021, 0x4E},
            {CodePageType.CP3041, 0x4F},
            {CodePageType.CP3840, 0x40},
            {CodePageType.CP3841, 0x41},
            {CodePageType.CP3843, 0x42},
            {CodePageType.CP3844, 0x43},
            {CodePageType.CP3845, 0x44},
            {CodePageType.CP3846, 0x45},
            {CodePageType.CP3847, 0x46},
            {CodePageType.CP3848, 0x47},
            {CodePageType.UTF8, 0x80},
            {CodePageType.Blank, 0xFF}
        };
        // The indexer throws before AddRange runs, so a missing key leaves the list unchanged.
        commands.AddRange(new byte[] { ControlCodes.Esc, ControlCodes.Gs, 116, codeTable[codePageType] });
    }

    public static void AppendCodePageNone(List<byte> commands, CodePageType codePageType)
    {

    }

    /// <summary>
    /// Writes the shorter Esc 116 n form. Most code pages map to 0 in this table, so they all
    /// produce the same three bytes as CP437.
    /// </summary>
    public static void AppendEscCodePage(List<byte> commands, CodePageType codePageType)
    {
        // Only a handful of entries are non-zero, such as CP852 at 0x12, CP866 at 0x11, and CP999
        // and CP1252 both at 0x10. Blank maps to 0xFF, as in the Gs table.
        Dictionary<CodePageType, byte> internationalTable = new Dictionary<CodePageType, byte>
        {
            {CodePageType.CP437, 0},
            {CodePageType.CP737, 0},
            {CodePageType.CP772, 0},
            {CodePageType.CP774, 0},
            {CodePageType.CP851, 0},
            {CodePageType.CP852, 0x12},
            {CodePageType.CP855, 0},
            {CodePageType.CP857, 0},
            {CodePageType.CP858, 0x13},
            {CodePageType.CP860, 3},
            {CodePageType.CP861, 0},
            {CodePageType.CP862, 0},
            {CodePageType.CP863, 4},
            {CodePageType.CP864, 0},
            {CodePageType.CP865, 5},
            {CodePageType.CP866, 0x11},
            {CodePageType.CP869, 0},
            {CodePageType.CP874, 0},
            {CodePageType.CP928, 0},
            {CodePageType.CP932, 1},
            {CodePageType.CP998, 0},
            {CodePageType.CP999, 0x10},
            {CodePageType.CP1001, 0},
            {CodePageType.CP1250, 0},
            {CodePageType.CP1251, 0},
            {CodePageType.CP1252, 0x10},
            {CodePageType.CP2001, 0},
            {CodePageType.CP3001, 0},
            {CodePageType.CP3002, 0},
            {CodePageType.CP3011, 0},
            {CodePageType.CP3012, 0},
            {CodePageType.CP3021, 0},
            {CodePageType.CP3041, 0},
            {CodePageType.CP3840, 0},
            {CodePageType.CP3841, 0},
            {CodePageType.CP3843, 0},
            {CodePageType.CP3844, 0},
            {CodePageType.CP3845, 0},
            {CodePageType.CP3846, 0},
            {CodePageType.CP3847, 0},
            {CodePageType.CP3848, 0},
            {CodePageType.UTF8, 0},
            {CodePageType.Blank, 0xFF}
        };
        commands.AddRange(new byte[] { ControlCodes.Esc, 116, internationalTable[codePageType] });
    }

    /// <summary>
    /// Same three-byte shape as AppendEscCodePage but with a separate numbering. For example, CP852
    /// gives 6 here instead of 0x12, and CP737 gives 13 instead of 0.
    /// </summary>
    public static void AppendEscCodePageLegacy(List<byte> commands, CodePageType codePageType)
    {
        // Blank maps to 0 in this table, so it sends the same byte as CP437 and any other zero
        // entry.
        Dictionary<CodePageType, byte> internationalTable = new Dictionary<CodePageType, byte>
        {
            {CodePageType.CP437, 0},
            {CodePageType.CP737, 13},
            {CodePageType.CP772, 14},
            {CodePageType.CP774, 15},
            {CodePageType.CP851, 0},
            {CodePageType.CP852, 6},
            {CodePageType.CP855, 9},
            {CodePageType.CP857, 10},
            {CodePageType.CP858, 2},
            {CodePageType.CP860, 3},
            {CodePageType.CP861, 7},
            {CodePageType.CP862, 11},
            {CodePageType.CP863, 4},
            {CodePageType.CP864, 12},
            {CodePageType.CP865, 5},
            {CodePageType.CP866, 8},
            {CodePageType.CP869, 0},
            {CodePageType.CP874, 16},
            {CodePageType.CP928, 0},
            {CodePageType.CP932, 1},
            {CodePageType.CP998, 0},
            {CodePageType.CP999, 17},
            {CodePageType.CP1001, 0},
            {CodePageType.CP1250, 0},
            {CodePageType.CP1251, 0},
            {CodePageType.CP1252, 17},
            {CodePageType.CP2001, 0},
            {CodePageType.CP3001, 0},
            {CodePageType.CP3002, 0},
            {CodePageType.CP3011, 0},
            {CodePageType.CP3012, 0},
            {CodePageType.CP3021, 0},
            {CodePageType.CP3041, 0},
            {CodePageType.CP3840, 0},
            {CodePageType.CP3841, 0},
            {CodePageType.CP3843, 0},
            {CodePageType.CP3844, 0},
            {CodePageType.CP3845, 0},
            {CodePageType.CP3846, 0},
            {CodePageType.CP3847, 0},
            {CodePageType.CP3848, 0},
            {CodePageType.UTF8, 0},
            {CodePageType.Blank, 0}
        };
        commands.AddRange(new byte[] { ControlCodes.Esc, 116, internationalTable[codePageType] });
    }

    /// <summary>
    /// Identical to AppendGsCodePage for every key except Blank, which yields 0 instead of 0xFF.
    /// </summary>
    public static void AppendGsCodePageLegacy(List<byte> commands, CodePageType codePageType)
    {
        Dictionary<CodePageType, byte> codeTable = new Dictionary<CodePageType, byte>
        {
            {CodePageType.CP437, 1},
            {CodePageType.CP737, 15},
            {CodePageType.CP772, 19},
            {CodePageType.CP774, 20},
            {CodePageType.CP851, 16},
            {CodePageType.CP852, 5},
            {CodePageType.CP855, 11},
            {CodePageType.CP857, 12},
            {CodePageType.CP858, 4},
            {CodePageType.CP860, 6},
            {CodePageType.CP861, 7},
            {CodePageType.CP862, 13},
            {CodePageType.CP863, 8},
            {CodePageType.CP864, 14},
            {CodePageType.CP865, 9},
            {CodePageType.CP866, 10},
            {CodePageType.CP869, 17},
            {CodePageType.CP874, 21},
            {CodePageType.CP928, 18},
            {CodePageType.CP932, 2},
            {CodePageType.CP998, 0},
            {CodePageType.CP999, 32},
            {CodePageType.CP1001, 0x48},
            {CodePageType.CP1250, 33},
            {CodePageType.CP1251, 34},
            {CodePageType.CP1252, 32},
            {CodePageType.CP2001, 0x49},
            {CodePageType.CP3001, 0x4A},
            {CodePageType.CP3002, 0x4B},
            {CodePageType.CP3011, 0x4C},
            {CodePageType.CP3012, 0x4D},
            {CodePageType.CP3021, 0x4E},
            {CodePageType.CP3041, 0x4F},
            {CodePageType.CP3840, 0x40},
            {CodePageType.CP3841, 0x41},
            {CodePageType.CP3843, 0x42},
            {CodePageType.CP3844, 0x43},
            {CodePageType.CP3845, 0x44},
            {CodePageType.CP3846, 0x45},
            {CodePageType.CP3847, 0x46},
            {CodePageType.CP3848, 0x47},
            {CodePageType.UTF8, 0x80},
            {CodePageType.Blank, 0}
        };
        commands.AddRange(new byte[] { ControlCodes.Esc, ControlCodes.Gs, 116, codeTable[codePageType] });
    }
}
