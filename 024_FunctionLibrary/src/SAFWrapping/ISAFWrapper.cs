/*
 * Abstraction that creates an object of the requested type from a safExtension string.
 */
namespace FunctionLibrary.SAFWrapping
{
    public interface ISAFWrapper
    {
        T Instantiate<T>(string safExtension);
    }
}
