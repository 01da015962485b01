/*
 * Adds a chaining extension that sets a key on an Asap2Parser and returns the same parser.
 */
namespace ValreRex.ASAP2.Parser
{
    internal static class Asap2ParserExtension
    {
        public static Asap2Parser License(this Asap2Parser a2)
        {
            a2.SetKey("YOUR-PARSER-LICENSE-KEY");
            return a2;
        }
    }
}
