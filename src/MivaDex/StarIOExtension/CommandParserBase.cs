/*
 * An abstract public class that declares no members at all.
 */
namespace MivaDex.StarIOExtension
{
    public abstract class CommandParserBase
    {
    }
}
