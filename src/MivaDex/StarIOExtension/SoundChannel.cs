/*
 * Channels for the three AppendSound overloads, No1 or No2.
 */
namespace MivaDex.StarIOExtension
{
    public enum SoundChannel
    {
        No1,
        No2
    }
}
