/*
 * Turns an Emulation into one of three internal printer builders, and makes the display builder
 * and the two sound builders. Every call constructs a new instance, and each is returned only
 * through its interface.
 */
using System;

namespace MivaDex.StarIOExtension
{
    /// <summary>
    /// Creates the builders, which are internal, and hands them out as their interfaces.
    /// </summary>
    public static class CommandBuilderFactory
    {
        /// <summary>
        /// StarPRNT and StarPRNTL share one builder; StarLine has none.
        /// </summary>
        public static ICommandBuilder CreateCommandBuilder(Emulation emulation)
        {
            // Stacked case labels make StarPRNTL fall through to the same builder as StarPRNT.
            switch (emulation)
            {
                case Emulation.StarPRNT:
                case Emulation.StarPRNTL:
                    return new StarCommandBuilder();
                case Emulation.EscPos:
                    return new StandardCommandBuilder();
                case Emulation.EscPosMobile:
                    return new AlternateCommandBuilder();
                default:
                    // StarLine, and any integer cast to Emulation outside its range, lands here,
                    // so the caller gets an exception and never null.
                    throw new ArgumentOutOfRangeException("emulation", string.Format("{0} has no command builder.", emulation));
            }
        }

        public static IDisplayCommandBuilder CreateDisplayCommandBuilder()
        {
            return new DisplayCommandBuilder();
        }

        public static IMelodySpeakerCommandBuilder CreateSoundCommandBuilder()
        {
            return new SoundCommandBuilder();
        }

        public static IMelodySpeakerCommandBuilder CreateLegacySoundCommandBuilder()
        {
            return new LegacySoundCommandBuilder();
        }
    }
}
