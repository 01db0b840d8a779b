/*
 * The interface returned by both factory sound methods, each backed by a different builder.
 */
namespace MivaDex.StarIOExtension
{
    public interface IMelodySpeakerCommandBuilder
    {
        byte[] Commands { get; }

        void AppendSound(SoundSetting setting);
        void AppendSoundData(byte[] data, SoundSetting setting);
    }
}
