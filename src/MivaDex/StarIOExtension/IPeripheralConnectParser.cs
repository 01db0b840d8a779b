/*
 * Adds a connection flag to IPeripheralCommandParser's send and parse contract.
 */
namespace MivaDex.StarIOExtension
{
    public interface IPeripheralConnectParser : IPeripheralCommandParser
    {
        bool IsConnected { get; }
    }
}
