/*
 * Lets an object be given, and report, the IWorkspace it belongs to.
 */
namespace DORSAVEL.XCT.BLC.Project
{
    public interface IWorkspaceAssignment
    {
        IWorkspace Workspace { get; set; }
    }
}
