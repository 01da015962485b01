/*
 * Exposes a settable project name string for objects that carry one.
 */
namespace DORSAVEL.XCT.BLC.Project
{
    public interface IProjectNameAssignment
    {
        string ProjectName { get; set; }
    }
}
