/*
 * Appends two commands for one sound channel: the first carries space and length, the second
 * carries the repeat count.
 */
using System.Collections.Generic;
using MivaDex.StarIOExtension;

internal class SoundCommands
{
    public static void AppendSoundPlayback(List<byte> commands, SoundChannel channel, int repeat, int space, int length)
    {
        // Channels map to ASCII '1' and '2', and both commands carry the channel byte.
        Dictionary<SoundChannel, byte> param = new Dictionary<SoundChannel, byte>()
        {
            {SoundChannel.No1, (byte)'1'},
            {SoundChannel.No2, (byte)'2'}
        };

        repeat = Define.LimitNumber(repeat, 1, 20);
        // Space and length are divided by 20 with truncation and then bounded by
        // Define.LimitNumber with 0 and 255; for example 500 becomes 25, and any value under 20
        // becomes 0.
        space = Define.LimitNumber(space / 20, 0, 255);
        length = Define.LimitNumber(length / 20, 0, 255);

        commands.AddRange(new byte[] { 0x1b, 0x1d, 0x19, 0x11, param[channel], (byte)space, (byte)length });
        // The repeat command ends with a fixed 0x00 byte.
        commands.AddRange(new byte[] { 0x1b, 0x1d, 0x19, 0x12, param[channel], (byte)repeat, 0x00 });
    }

    public static void AppendSoundPlaybackStub(List<byte> commands, SoundChannel channel, int repeat, int space, int length)
    {
    }

    public static void AppendSoundSettings(List<byte> commands, SoundChannel channel, int repeat, int space, int length)
    {
        Dictionary<SoundChannel, byte> param = new Dictionary<SoundChannel, byte>()
        {
            {SoundChannel.No1, (byte)'1'},
            {SoundChannel.No2, (byte)'2'}
        };

        repeat = Define.LimitNumber(repeat, 1, 20);
        // The conversion matches AppendSoundPlayback: 1000 becomes 50 before limiting.
        space = Define.LimitNumber(space / 20, 0, 255);
        length = Define.LimitNumber(length / 20, 0, 255);

        commands.AddRange(new byte[] { 0x1b, 0x1d, 0x19, 0x11, param[channel], (byte)space, (byte)length });
        commands.AddRange(new byte[] { 0x1b, 0x1d, 0x19, 0x12, param[channel], (byte)repeat, 0x00 });
    }

    public static void AppendSoundSettingsStub(List<byte> commands, SoundChannel channel, int repeat, int space, int length)
    {
    }
}
