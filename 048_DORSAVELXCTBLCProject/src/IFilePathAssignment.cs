/*
 * Declares a single read-write file path string for any object that carries one.
 */
namespace DORSAVEL.XCT.BLC.Project
{
    public interface IFilePathAssignment
    {
        string FilePath { get; set; }

    }
}
