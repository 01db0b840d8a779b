/*
 * Printer country sets for AppendInternational; DisplayInternationalType lacks the last three:
 * Ireland, India and Legal.
 */
namespace MivaDex.StarIOExtension
{
    public enum InternationalType
    {
        USA,
        France,
        Germany,
        UK,
        Denmark,
        Sweden,
        Italy,
        Spain,
        Japan,
        Norway,
        Denmark2,
        Spain2,
        LatinAmerica,
        Korea,
        Ireland,
        India,
        Legal
    }
}
