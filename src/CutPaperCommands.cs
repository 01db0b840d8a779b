/*
 * Static writers that turn a CutPaperAction into cut command bytes in four layouts, each appending
 * to the caller's buffer. Three layouts look the action up in a dictionary rebuilt on every call,
 * so an action missing from the table throws KeyNotFoundException before anything is appended.
 * WriteFeedBeforeCut uses a switch instead, and its default branch covers any other value.
 */
using System.Collections.Generic;

using MivaDex.StarIOExtension;

internal class CutPaperCommands
{
    public static void WriteStandardCut(List<byte> buf, CutPaperAction action)
    {
        Dictionary<CutPaperAction, byte> dict = new Dictionary<CutPaperAction, byte>() {
            { CutPaperAction.FullCut          , (byte)'0' },
            { CutPaperAction.PartialCut       , (byte)'1' },
            { CutPaperAction.FullCutWithFeed  , (byte)'2' },
            { CutPaperAction.PartialCutWithFeed     , (byte)'3' },
            { CutPaperAction.TearOff          , (byte)'t' }
        };

        // LF, then ESC d and the action's code. For example, FullCutWithFeed gives LF ESC 'd' '2'.
        buf.AddRange(new byte[] { ControlCodes.Lf, ControlCodes.Esc, (byte)'d', dict[action] });
    }
    public static void WriteRasterCut(List<byte> buf, CutPaperAction action)
    {
        // Each value is ASCII digits ended by NUL. PartialCutWithFeed and TearOff map to the same
        // bytes.
        Dictionary<CutPaperAction, byte[]> dict = new Dictionary<CutPaperAction, byte[]>() {
            { CutPaperAction.FullCut          , new byte[] { (byte)'8', ControlCodes.Nul } },
            { CutPaperAction.PartialCut       , new byte[] { (byte)'1', (byte)'2', ControlCodes.Nul } },
            { CutPaperAction.FullCutWithFeed  , new byte[] { (byte)'9', ControlCodes.Nul } },
            { CutPaperAction.PartialCutWithFeed     , new byte[] { (byte)'1', (byte)'3', ControlCodes.Nul } },
            { CutPaperAction.TearOff          , new byte[] { (byte)'1', (byte)'3', ControlCodes.Nul } }
        };

        // The same parameter bytes are written twice, once after ESC * r e and once after ESC * r
        // F, and each copy is followed by its own ESC FF sequence.
        buf.AddRange(new byte[] { ControlCodes.Esc, (byte)'*', (byte)'r', (byte)'e' });
        buf.AddRange(dict[action]);
        buf.AddRange(new byte[] { ControlCodes.Esc, ControlCodes.Ff, ControlCodes.Em });
        buf.AddRange(new byte[] { ControlCodes.Esc, (byte)'*', (byte)'r', (byte)'F' });
        buf.AddRange(dict[action]);
        buf.AddRange(new byte[] { ControlCodes.Esc, ControlCodes.Ff, ControlCodes.Nul });
    }
    public static void WriteLegacyCut(List<byte> buf, CutPaperAction action)
    {
        Dictionary<CutPaperAction, byte> dict = new Dictionary<CutPaperAction, byte>() {
            { CutPaperAction.FullCut          , (byte)'0' },
            { CutPaperAction.PartialCut       , (byte)'1' },
            { CutPaperAction.FullCutWithFeed  , (byte)'A' },
            { CutPaperAction.PartialCutWithFeed     , (byte)'B' },
            { CutPaperAction.TearOff          , (byte)'B' }
        };

        // LF, then GS V, the action's code and a 0x00 that is the same for every action.
        // PartialCutWithFeed and TearOff share 'B'.
        buf.AddRange(new byte[] { ControlCodes.Lf, ControlCodes.Gs, (byte)'V', dict[action], 0x00 });
    }
    public static void WriteFeedBeforeCut(List<byte> buf, CutPaperAction action)
    {
        switch (action)
        {
            case CutPaperAction.FullCutWithFeed:
            case CutPaperAction.PartialCutWithFeed:
            case CutPaperAction.TearOff:
                // These three actions get four LF bytes before the command, and FullCut,
                // PartialCut and any other value get one.
                buf.AddRange(new byte[] { ControlCodes.Lf, ControlCodes.Lf, ControlCodes.Lf, ControlCodes.Lf });
                break;
            default:
                buf.AddRange(new byte[] { ControlCodes.Lf });
                break;
        }

        buf.AddRange(new byte[] { ControlCodes.Esc, (byte)'z', ControlCodes.Esc, (byte)'y' });
    }
}
