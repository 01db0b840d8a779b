/*
 * Checks the melody speaker builders: stored sounds played from a SoundSetting, settings the
 * speaker refuses, WAVE uploads built by Wave, and the legacy builder with count, delay and
 * interval. Stored-sound cases list only four sound bytes, and the test expands them into buzzer
 * commands through the Tones table.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MivaDex.StarIOExtension;
using Xunit;

public class SoundTests
{
    /// <summary>
    /// InlineData cannot pass null for an int, so this value marks a setting that the case leaves
    /// at its default.
    /// </summary>
    private const int Unset = int.MinValue;

    /// <summary>
    /// The 14-byte buzzer pair each sound byte stands for, as the speaker's table gives it.
    /// </summary>
    private static readonly Dictionary<string, string> Tones = new Dictionary<string, string>
    {
        { "FD", "01 06 02" }, { "01", "08 02 01" }, { "03", "07 03 01" }, { "07", "06 04 01" }, { "0F", "05 05 01" },
        { "10", "04 01 02" }, { "1F", "04 06 01" }, { "00", "09 01 01" }, { "FB", "01 05 02" }
    };

    [Theory]
    [InlineData(0, 3, Unset, "FD 01 07 00")]
    [InlineData(1, 2, Unset, "FD 03 03 00")]
    [InlineData(Unset, Unset, -3, "FD 07 00 01")]
    [InlineData(0, 1, -4, "FD 0F 01 FB")]
    [InlineData(1, 2, -2, "FD 10 03 00")]
    [InlineData(Unset, Unset, Unset, "FD 1F 00 00")]
    public void PlaysStoredSounds(int area, int number, int volume, string soundBytes)
    {
        SoundSetting setting = new SoundSetting();
        if (area != Unset) setting.SoundStorageArea = (MelodySpeakerSoundStorageArea)area;
        if (number != Unset) setting.SoundNumber = number;
        if (volume != Unset) setting.Volume = volume;

        IMelodySpeakerCommandBuilder builder = CommandBuilderFactory.CreateSoundCommandBuilder();
        builder.AppendSound(setting);

        // For example, FD maps to 01 06 02 and expands to 1B 1D 19 11 02 01 06 1B 1D 19 12 02 02
        // 00, so four sound bytes give 56 bytes.
        string expected = string.Join(" ", soundBytes.Split(' ').Select(key =>
        {
            string[] t = Tones[key].Split(' ');
            return string.Format("1B 1D 19 11 02 {0} {1} 1B 1D 19 12 02 {2} 00", t[0], t[1], t[2]);
        }));
        Assert.Equal(expected, Hex.Of(builder.Commands));
    }

    [Fact]
    public void RefusesSettingsTheSpeakerCannotPlay()
    {
        IMelodySpeakerCommandBuilder builder = CommandBuilderFactory.CreateSoundCommandBuilder();

        // Assert.Throws needs the exact type, so this case must throw ArgumentException itself,
        // unlike the ArgumentOutOfRangeException for sound number 8.
        Assert.Throws<ArgumentException>(() => builder.AppendSound(new SoundSetting { SoundStorageArea = MelodySpeakerSoundStorageArea.Area1 }));
        Assert.Throws<ArgumentOutOfRangeException>(() => builder.AppendSound(new SoundSetting { SoundStorageArea = MelodySpeakerSoundStorageArea.Area1, SoundNumber = 8 }));
        ArgumentException count = Assert.Throws<ArgumentException>(() => builder.AppendSound(new SoundSetting { Count = 2 }));
        Assert.Contains("Count", count.Message);
        Assert.Throws<InvalidOperationException>(() => builder.AppendSound(new SoundSetting { SoundStorageArea = (MelodySpeakerSoundStorageArea)5, SoundNumber = 1 }));
        // None of the refused settings leaves bytes behind in Commands.
        Assert.Empty(builder.Commands);
    }

    [Fact]
    public void UploadsWave()
    {
        IMelodySpeakerCommandBuilder builder = CommandBuilderFactory.CreateSoundCommandBuilder();
        builder.AppendSoundData(Wave(12800, 16, new byte[] { 1, 2, 3, 4 }), new SoundSetting { Volume = 7 });
        builder.AppendSoundData(Wave(12800, 8, new byte[] { 0x00, 0xFF }), null);

        // The sample counts appear as 04 00 and 02 00. The 16-bit samples pass through unchanged,
        // while the 8-bit samples 00 and FF come out as 80 and 7F, each with its top bit flipped.
        Assert.Equal("1B 1D 73 52 02 07 04 00 00 01 02 03 04 1B 1D 73 52 01 FF 02 00 00 80 7F", Hex.Of(builder.Commands));
        // The same kind of file at 8000 Hz is refused, while 12800 Hz was accepted above.
        Assert.Throws<FormatException>(() => builder.AppendSoundData(Wave(8000, 16, new byte[] { 1, 2 }), null));
    }

    [Fact]
    public void PlaysLegacySpeakerWithCountDelayAndInterval()
    {
        IMelodySpeakerCommandBuilder builder = CommandBuilderFactory.CreateLegacySoundCommandBuilder();
        builder.AppendSound(new SoundSetting { SoundStorageArea = MelodySpeakerSoundStorageArea.Area2, SoundNumber = 5, Count = 300, Delay = 10, Interval = 20 });

        // Count 300, delay 10 and interval 20 appear as the little-endian pairs 2C 01, 0A 00 and
        // 14 00 after the sound number 05.
        Assert.Equal("1B 1D 73 4F 00 01 05 2C 01 0A 00 14 00", Hex.Of(builder.Commands));
        Assert.Throws<ArgumentException>(() => builder.AppendSound(new SoundSetting { Volume = 3 }));
        Assert.Throws<InvalidOperationException>(() => builder.AppendSoundData(Wave(12800, 16, new byte[2]), null));
    }

    /// <summary>
    /// A mono linear PCM WAVE file holding the given samples.
    /// </summary>
    private static byte[] Wave(int sampleRate, int bitsPerSample, byte[] samples)
    {
        MemoryStream stream = new MemoryStream();
        BinaryWriter writer = new BinaryWriter(stream);
        writer.Write(Hex.Bytes("RIFF"));
        // 4 bytes of WAVE, 24 of the fmt chunk and 8 of the data header make 36, plus the sample
        // bytes.
        writer.Write(36 + samples.Length);
        writer.Write(Hex.Bytes("WAVEfmt "));
        writer.Write(16);
        writer.Write((short)1);
        writer.Write((short)1);
        writer.Write(sampleRate);
        // For mono, 12800 Hz at 16 bits gives 25600 bytes per second and a block align of 2.
        writer.Write(sampleRate * bitsPerSample / 8);
        writer.Write((short)(bitsPerSample / 8));
        writer.Write((short)bitsPerSample);
        writer.Write(Hex.Bytes("data"));
        writer.Write(samples.Length);
        writer.Write(samples);
        return stream.ToArray();
    }
}
