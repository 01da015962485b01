/*
 * Lists drop actions; Undefined is an alias for None, value zero.
 */
namespace DORSAVEL.XCT.GUI.MainWindow
{
    public enum DragDropAction
    {
        None,
        OpenProject,
        OpenA2lFile,
        OpenA2lWithProjectFile,
        Undefined = None
    }
}
