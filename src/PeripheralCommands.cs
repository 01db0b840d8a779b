/*
 * Builds command bytes for two peripheral channels, turning a duration in milliseconds into a
 * count by integer division and clamping that count so it fits the single byte it is written as.
 */
using System.Collections.Generic;
using MivaDex.StarIOExtension;

internal class PeripheralCommands
{
    private static readonly int MinimumOnTime = 1;
    private static readonly int MaximumOnTime = 127;

    public static void AppendPeripheralPulse(List<byte> commands, PeripheralChannel channel, int milliseconds)
    {
        // Divided by 10 with truncation and then clamped to 1..127: 200 ms gives 20, 5 ms gives 1,
        // and 2000 ms gives 127.
        milliseconds /= 10;

        if (milliseconds < MinimumOnTime) { milliseconds = MinimumOnTime; }
        if (milliseconds > MaximumOnTime) { milliseconds = MaximumOnTime; }

        Dictionary<PeripheralChannel, byte> param = new Dictionary<PeripheralChannel, byte>();
        param.Add(PeripheralChannel.No1, (byte)0x07);
        param.Add(PeripheralChannel.No2, (byte)0x1a);

        // The same count is written twice, and the channel byte (0x07 or 0x1a) ends the command.
        commands.AddRange(new byte[] { 0x1b, 0x07, (byte)milliseconds, (byte)milliseconds });
        commands.Add(param[channel]);
    }

    public static void AppendPeripheralCheck(List<byte> commands, PeripheralChannel channel, int milliseconds)
    {
        Dictionary<PeripheralChannel, byte> param = new Dictionary<PeripheralChannel, byte>();
        param.Add(PeripheralChannel.No1, (byte)'1');
        param.Add(PeripheralChannel.No2, (byte)'2');

        commands.AddRange(new byte[] { 0x1b, 0x2a, 0x72, 0x44, param[channel], 0x00 });
    }

    public static void AppendPeripheralTiming(List<byte> commands, PeripheralChannel channel, int milliseconds)
    {
        // Halved with truncation and then clamped to 1..255: 500 ms gives 250, 600 ms gives 255,
        // and 1 ms gives 1.
        milliseconds /= 2;

        if (milliseconds < 1) { milliseconds = 1; }
        if (milliseconds > 255) { milliseconds = 255; }

        Dictionary<PeripheralChannel, byte> param = new Dictionary<PeripheralChannel, byte>();
        param.Add(PeripheralChannel.No1, (byte)'0');
        param.Add(PeripheralChannel.No2, (byte)'1');

        // Channels map to ASCII '0' and '1' here, but to '1' and '2' in AppendPeripheralCheck.
        commands.AddRange(new byte[] { 0x1b, 0x70, param[channel], (byte)milliseconds, (byte)milliseconds });
    }

    public static void AppendPeripheralStub(List<byte> commands, PeripheralChannel channel, int milliseconds)
    {
    }
}
