/*
 * Holds a workspace object and an application-settings object, each created lazily through
 * SAFWrapperProvider under a fixed name and kept in static fields, so every caller of this class
 * gets the same instances.
 */
using FunctionLibrary.SAFWrapping;
using DORSAVEL.XCT.BLC.Project;




namespace DORSAVEL.XCT.GUI.OptionDialog
{
    /// <summary>
    /// Return and share the Workspace object
    /// </summary>
    public static class WorkspaceProxy
    {
        private static IWorkspace _workspace = null;
        private static IApplicationSettings _applicationSettings = null;

        
        public static IWorkspace Workspace
        {
            get
            {
                // Assigning null through the setter makes the next read create a new instance.
                _workspace = _workspace ?? SAFWrapperProvider.New<IWorkspace>(@"XCT.BLC.Workspace");

                return _workspace;
            }
            set
            {
                _workspace = value;
            }
        }

        internal static IApplicationSettings ApplicationSettings
        {
            get
            {
                _applicationSettings = _applicationSettings ?? SAFWrapperProvider.New<IApplicationSettings>(@"XCT.BLC.ApplicationSettings");

                return _applicationSettings;
            }
        }
    }
}
