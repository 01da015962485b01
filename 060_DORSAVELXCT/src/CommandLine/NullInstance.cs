/*
 * Declares a sealed class that only code inside its own assembly can instantiate.
 */
namespace CommandLine
{
    public sealed class NullInstance
    {
        internal NullInstance()
        {
        }
    }
}
