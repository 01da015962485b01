/*
 * Declares the single callback through which an object receives a memory config identifier string.
 */
namespace DORSAVEL.XCT.BLC.Project
{
    public interface IMemoryLayoutTableDependent
    {
        void SetMemoryConfigIdentifier(string identifier);
    }
}
