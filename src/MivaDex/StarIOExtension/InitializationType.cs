/*
 * One member, Command, the only choice AppendInitialization can take.
 */
namespace MivaDex.StarIOExtension
{
    public enum InitializationType
    {
        Command
    }
}
