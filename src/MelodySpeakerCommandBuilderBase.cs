/*
 * Serves as the base for melody speaker command builders. Subclasses supply the model limits and
 * the AppendSound methods, and this class keeps the shared byte list they all write to. A sound
 * index from 0x00 to 0x0F is mapped through FreqCommands to a sound byte, and that byte is looked
 * up in CountCommands, whose fixed 14-byte sequence is what gets appended. ResolveVolume turns the
 * SoundSetting volume sentinels into model values, and BuildUnsupportedMessage formats parameter
 * names into one error text.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using MivaDex.StarIOExtension;

internal abstract partial class MelodySpeakerCommandBuilderBase : IMelodySpeakerCommandBuilder
{
    private List<byte> mCommands;

    /// <summary>
    /// The value that ResolveVolume returns for SoundSetting.VolumeMax.
    /// </summary>
    protected abstract int MaxVolume { get; }

    protected abstract int StorageAreaOneCode { get; }

    protected abstract int StorageAreaTwoCode { get; }

    /// <summary>
    /// The model values that ResolveVolume gives for SoundSetting.VolumeOff (silence) and
    /// SoundSetting.VolumeMin.
    /// </summary>
    protected int MyVolumeOff
    {
        get { return 0; }
    }

    protected int MyVolumeMin
    {
        get { return 1; }
    }

    public abstract void AppendSound(SoundSetting setting);

    public abstract void AppendSoundData(byte[] data, SoundSetting setting);

    /// <summary>
    /// Commands copies this list on each read; subclasses can also replace the list through this
    /// setter.
    /// </summary>
    protected List<byte> CommandBytes
    {
        get { return mCommands; }
        set { mCommands = value; }
    }

    /// <summary>
    /// The table is built afresh on every access, so each lookup in AppendSoundBytes constructs it
    /// again. Every value in it is 14 bytes long.
    /// </summary>
    private static Dictionary<byte, byte[]> CountCommands
    {
        get
        {
            Dictionary<byte, byte[]> dic = new Dictionary<byte, byte[]>();
            dic.Add(0x00, new byte[] { 0x1b, 0x1d, 0x19, 0x11, 0x02, 0x09, 0x01, 0x1b, 0x1d, 0x19, 0x12, 0x02, 0x01, 0x00 });
            dic.Add(0x01, new byte[] { 0x1b, 0x1d, 0x19, 0x11, 0x02, 0x08, 0x02, 0x1b, 0x1d, 0x19, 0x12, 0x02, 0x01, 0x00 });
            dic.Add(0x03, new byte[] { 0x1b, 0x1d, 0x19, 0x11, 0x02, 0x07, 0x03, 0x1b, 0x1d, 0x19, 0x12, 0x02, 0x01, 0x00 });
            dic.Add(0x07, new byte[] { 0x1b, 0x1d, 0x19, 0x11, 0x02, 0x06, 0x04, 0x1b, 0x1d, 0x19, 0x12, 0x02, 0x01, 0x00 });
            dic.Add(0x0F, new byte[] { 0x1b, 0x1d, 0x19, 0x11, 0x02, 0x05, 0x05, 0x1b, 0x1d, 0x19, 0x12, 0x02, 0x01, 0x00 });
            dic.Add(0x10, new byte[] { 0x1b, 0x1d, 0x19, 0x11, 0x02, 0x04, 0x01, 0x1b, 0x1d, 0x19, 0x12, 0x02, 0x02, 0x00 });
            dic.Add(0x1F, new byte[] { 0x1b, 0x1d, 0x19, 0x11, 0x02, 0x04, 0x06, 0x1b, 0x1d, 0x19, 0x12, 0x02, 0x01, 0x00 });
            dic.Add(0x31, new byte[] { 0x1b, 0x1d, 0x19, 0x11, 0x02, 0x03, 0x02, 0x1b, 0x1d, 0x19, 0x12, 0x02, 0x02, 0x00 });
            dic.Add(0x38, new byte[] { 0x1b, 0x1d, 0x19, 0x11, 0x02, 0x03, 0x03, 0x1b, 0x1d, 0x19, 0x12, 0x02, 0x02, 0x00 });
            dic.Add(0x3F, new byte[] { 0x1b, 0x1d, 0x19, 0x11, 0x02, 0x03, 0x07, 0x1b, 0x1d, 0x19, 0x12, 0x02, 0x01, 0x00 });
            dic.Add(0x79, new byte[] { 0x1b, 0x1d, 0x19, 0x11, 0x02, 0x02, 0x04, 0x1b, 0x1d, 0x19, 0x12, 0x02, 0x02, 0x00 });
            dic.Add(0x7F, new byte[] { 0x1b, 0x1d, 0x19, 0x11, 0x02, 0x02, 0x08, 0x1b, 0x1d, 0x19, 0x12, 0x02, 0x01, 0x00 });
            dic.Add(0xAA, new byte[] { 0x1b, 0x1d, 0x19, 0x11, 0x02, 0x01, 0x01, 0x1b, 0x1d, 0x19, 0x12, 0x02, 0x05, 0x00 });
            dic.Add(0xEE, new byte[] { 0x1b, 0x1d, 0x19, 0x11, 0x02, 0x01, 0x03, 0x1b, 0x1d, 0x19, 0x12, 0x02, 0x03, 0x00 });
            dic.Add(0xF7, new byte[] { 0x1b, 0x1d, 0x19, 0x11, 0x02, 0x01, 0x04, 0x1b, 0x1d, 0x19, 0x12, 0x02, 0x02, 0x00 });
            dic.Add(0xFB, new byte[] { 0x1b, 0x1d, 0x19, 0x11, 0x02, 0x01, 0x05, 0x1b, 0x1d, 0x19, 0x12, 0x02, 0x02, 0x00 });
            dic.Add(0xFD, new byte[] { 0x1b, 0x1d, 0x19, 0x11, 0x02, 0x01, 0x06, 0x1b, 0x1d, 0x19, 0x12, 0x02, 0x02, 0x00 });
            dic.Add(0xFE, new byte[] { 0x1b, 0x1d, 0x19, 0x11, 0x02, 0x01, 0x07, 0x1b, 0x1d, 0x19, 0x12, 0x02, 0x02, 0x00 });
            dic.Add(0xFF, new byte[] { 0x1b, 0x1d, 0x19, 0x11, 0x02, 0x01, 0x09, 0x1b, 0x1d, 0x19, 0x12, 0x02, 0x01, 0x00 });
            return dic;
        }
    }

    /// <summary>
    /// Maps each index from 0x00 to 0x0F to a key that exists in CountCommands, so every index in
    /// that range produces exactly one sequence. Like CountCommands, it is rebuilt on every access.
    /// </summary>
    private static Dictionary<byte, byte> FreqCommands
    {
        get
        {
            Dictionary<byte, byte> dic = new Dictionary<byte, byte>() { 
                { 0x00, 0x00 },
                { 0x01, 0x01 },
                { 0x02, 0x03 },
                { 0x03, 0x07 },
                { 0x04, 0x0F },
                { 0x05, 0x10 },
                { 0x06, 0x1F },
                { 0x07, 0x31 },
                { 0x08, 0x38 },
                { 0x09, 0x3F },
                { 0x0A, 0x79 },
                { 0x0B, 0x7F },
                { 0x0C, 0xAA },
                { 0x0D, 0xEE },
                { 0x0E, 0xF7 },
                { 0x0F, 0xFB },
            };

            return dic;
        }
    }

    public MelodySpeakerCommandBuilderBase()
    {
        CommandBytes = new List<byte>();
    }

    public byte[] Commands
    {
        get { return CommandBytes.ToArray(); }
    }

    protected void AppendByte(byte buffer)
    {
        CommandBytes.Add(buffer);
    }

    protected void AppendBytes(byte[] buffer)
    {
        CommandBytes.AddRange(buffer);
    }

    protected void AppendSoundByte(byte soundNumber)
    {
        this.AppendSoundBytes(new byte[] { soundNumber });
    }

    /// <summary>
    /// A byte with no entry in CountCommands is skipped without an error, so the output can hold
    /// fewer sequences than there were inputs; an empty array appends nothing.
    /// </summary>
    protected void AppendSoundBytes(byte[] soundNumbers)
    {
        foreach (byte soundNumber in soundNumbers)
        {
            if (CountCommands.ContainsKey(soundNumber))
            {
                byte[] buffer = CountCommands[soundNumber];
                this.AppendBytes(buffer);
            }
        }
    }

    protected void AppendSoundIndex(byte freq)
    {
        this.AppendSoundIndexes(new byte[] { freq });
    }

    /// <summary>
    /// For example, index 0x02 maps to 0x03, whose 14-byte entry is appended; an index of 0x10 or
    /// above has no mapping and is dropped silently.
    /// </summary>
    protected void AppendSoundIndexes(byte[] freqs)
    {
        foreach (byte freq in freqs)
        {
            if (FreqCommands.ContainsKey(freq))
            {
                byte buffer = FreqCommands[freq];
                this.AppendSoundByte(buffer);
            }
        }
    }

    /// <summary>
    /// 音量の確認と調整
    /// </summary>
    protected int ResolveVolume(int volume)
    {
        // Only the three exact sentinel values are translated. Any other number, including other
        // negatives or values above MaxVolume, is returned unchanged with no range check.
        int adjVol;

        if (volume == SoundSetting.VolumeOff)
        {
            adjVol = this.MyVolumeOff;
        }
        else if (volume == SoundSetting.VolumeMin)
        {
            adjVol = this.MyVolumeMin;
        }
        else if (volume == SoundSetting.VolumeMax)
        {
            adjVol = this.MaxVolume;
        }
        else
        {
            adjVol = volume;
        }

        return adjVol;
    }

    /// <summary>
    /// For example, { "Volume", "Delay" } produces the fixed text ending in "(Volume, Delay)", and
    /// an empty array produces text ending in "()".
    /// </summary>
    protected string BuildUnsupportedMessage(string[] args)
    {
        StringBuilder sb = new StringBuilder();
        sb.Append("Not allowed to change below parameter(s) in this model. (");
        for (int i = 0; i < args.Length; i++)
        {
            string arg = args[i];
            sb.Append(arg);
            if (i != args.Length - 1)
            {
                sb.Append(", ");
            }
        }
        sb.Append(")");

        return sb.ToString();
    }
}
