/*
 * Declares a public abstract class with no members to inherit.
 */
namespace MivaDex.StarIOExtension
{
    public abstract class CommandBuilderBase2
    {
    }
}
