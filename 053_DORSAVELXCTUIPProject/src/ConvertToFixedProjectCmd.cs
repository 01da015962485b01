/*
 * Converts the active project to a fixed project after the user confirms in a warning dialog.
 * DISTAB version 17 projects qualify for an extra option when at least one configuration supports
 * memory distribution in the device. The dialog then offers that option, preset from
 * ForceFixedUsage, and it reaches the business-layer conversion command as ForceFixedDistab17.
 * Declining the dialog changes nothing.
 */
using System;
using System.Windows.Forms;

using Solrolin.Framework.Core.Commands;
using Solrolin.Framework.Core.GAL;

using DORSAVEL.XCT.ASC.Logging;
using DORSAVEL.XCT.BLC.Project;
using DORSAVEL.XCT.BLW.Project;

using FunctionLibrary;
using FunctionLibrary.SAFWrapping;
using DORSAVEL.XCT.GUI.Project;

namespace DORSAVEL.XCT.UIP.Project
{
	internal class ConvertToFixedProjectCmd : IMenuCommand
	{
		#region ICommand Members

        public void Run()
        {

            IProject project = null;
            if (WorkspaceProxy.Workspace != null)
            {
                project = WorkspaceProxy.Workspace.ActiveProject;          
            }

            if (project == null)
            {
                ServiceProxy.Logging.AddEntry("Error while convertig project to fixed! The active project is not defined!", LoggingLevel.Error);
                return;
            }

            IMessageFormExtended messageForm = SAFWrapperProvider.New<IMessageFormExtended>("XCT.GUI.MessageForm");
            messageForm.Title = ServiceProxy.ResourceService.LoadString("Text.Dialog.ConvertToFixedProject.Title");
            messageForm.Caption = ServiceProxy.ResourceService.LoadString("Text.Dialog.ConvertToFixedProject.Caption");
            messageForm.Message = ServiceProxy.ResourceService.LoadString("Text.Dialog.ConvertToFixedProject.Message");
            messageForm.Image = ServiceProxy.ResourceService.LoadBitmap("Image.Dialog.Warning");

            // The option is shown only when the DISTAB version equals 17 and a configuration
            // qualifies; otherwise UserOption is passed on without having been set here.
            if (project.ProjectData.DistabConfiguration.Version == 17u && MemoryDistributionInDeviceSupported(project))
            {
                messageForm.ShowUserOption(ServiceProxy.ResourceService.LoadString("Text.Dialog.ConvertToFixedProject.Option"));
                messageForm.UserOption = project.ProjectData.DistabConfiguration.ForceFixedUsage;
            }

            messageForm.Buttons = MessageBoxButtons.YesNo;
            if (messageForm.ShowDialog() == DialogResult.Yes)
            {
                var command = SAFWrapperProvider.New<IConvertToFixedProjectCmd>("XCT.BLW.ConvertToFixedProjectCmd");

                // The conversion command receives the project through its IProjectAssignment side.
                IProjectAssignment projAsz = command;
                if (projAsz != null)
                {
                    projAsz.Project = project;
                }

                command.ForceFixedDistab17 = messageForm.UserOption;

                command.Run();
            }
        }

        /// <summary>
        /// Scans the configurations in order and returns true at the first one with both DISTAB17
        /// support and memory distribution in the device; an empty list gives false.
        /// </summary>
        private static bool MemoryDistributionInDeviceSupported(IProject project)
        {
            foreach (var configuration in project.Configurations)
            {
                if (configuration.ModelData.VisualParameters.Distab.Distab17Support
                    && configuration.ModelData.VisualParameters.Distab.DISTAB17.MemoryDistributionInDevice)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Enabled only while the workspace has an active project, the same condition Run checks
        /// before doing anything.
        /// </summary>
        public void OnUpdateUI(IMenuItemContext context)
        {
            context.Enabled = (WorkspaceProxy.Workspace != null) && (WorkspaceProxy.Workspace.ActiveProject != null);
        }

        #endregion
    }
}
