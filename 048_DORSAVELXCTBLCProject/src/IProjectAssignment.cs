/*
 * Lets an object be given, and report, the IProject it belongs to.
 */
namespace DORSAVEL.XCT.BLC.Project
{
    public interface IProjectAssignment
    {
        IProject Project { get; set; }
    }
}
