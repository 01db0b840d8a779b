/*
 * Two storage area members, Area1 and Area2, numbered zero and one.
 */
namespace MivaDex.StarIOExtension
{
    public enum MelodySpeakerSoundStorageArea
    {
        Area1,
        Area2
    }
}
