/*
 * Two channels, No1 and No2, chosen in AppendPeripheral calls.
 */
namespace MivaDex.StarIOExtension
{
    public enum PeripheralChannel
    {
        No1,
        No2
    }
}
