/*
 * Resets, in every project's configurations, any configuration feature set that differs from the
 * Extended-mode default back to that default. Does nothing without a workspace.
 */
using Solrolin.Framework.Core.Commands;
using DORSAVEL.XCT.BLC.Project;

namespace DORSAVEL.XCT.BLW.Project
{
    public class ResetConfigFeaturesCmd : ICommand
    {
        #region ICommand Member
        public void Run()
        {
            IWorkspace workSpace = WorkspaceProxy.Workspace;
            if(workSpace == null)
                return;

            foreach(IProject project in workSpace.Projects)
            {
                foreach (IConfiguration config in project.Configurations)
                {
                    // config feature set has some different bits, so reset it to default
                    if (config.ConfigData.ConfigFeatures.HasDifferencesToDefault(UserMode.Extended) == true)
                    {
                        config.ConfigData.ConfigFeatures.SetConfigurationFeaturesToDefault(UserMode.Extended);
                        // Flags the configuration as changed, since its features now differ from
                        // what was loaded.
                        config.ModificationController.Modified = true;
                    }
                }
            }                       
        }
        #endregion
    }
}
