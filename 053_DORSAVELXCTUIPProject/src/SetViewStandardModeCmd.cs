/*
 * Switches the workspace to standard view, first checking whether any configuration has
 * extended-mode settings that differ from their defaults. If one does, the user is asked to
 * confirm a reset, and the reset command runs before the mode switch. Declining leaves the
 * workspace in extended mode. Exceptions are only logged, with no error dialog. OnUpdateUI shows
 * the item as checked while standard mode is active.
 */
using System;
using Solrolin.Framework.Core.GAL;
using Solrolin.Framework.Core.Commands;

using FunctionLibrary.SAFWrapping;
using DORSAVEL.XCT.BLC.Project;
using DORSAVEL.XCT.GUI.Project;

using System.Drawing;
using System.Windows.Forms;

namespace DORSAVEL.XCT.UIP.Project
{
    /// <summary>
    /// This action sets the workspace to standard view.
    /// </summary>
    public class SetViewStandardModeCmd :
        IMenuCommand
    {
        #region ICommand Members

        /// <summary>
        /// This methode sets the workspace to standard view as a command.
        /// </summary>
        public void Run()            
        {
            try
            {
                IWorkspace workspace = WorkspaceProxy.Workspace;

                // Without a workspace, or when already in standard mode, nothing happens and no
                // prompt is shown.
                if (workspace == null || workspace.Mode == UserMode.Standard)
                {
                    return;
                }

                // The search stops at the first differing configuration; the inner break leaves
                // only the inner loop, so the flag is tested again to leave the outer one.
                bool differences_found = false;
                foreach (IProject project in workspace.Projects)
                {
                    foreach (IConfiguration configuration in project.Configurations)
                    {
                        if (configuration.ConfigData.ConfigFeatures.HasDifferencesToDefault(UserMode.Extended))
                        {
                            differences_found = true;
                            break;
                        }
                    }

                    if (differences_found)
                        break;
                }

                if (differences_found)
                {
                    IMessageFormExtended messageform = SAFWrapperProvider.New<IMessageFormExtended>("XCT.GUI.MessageForm");
                    messageform.Title = ServiceProxy.ResourceService.LoadString("Text.ConfigFeatures.ResetExtended.Title");
                    messageform.Caption = messageform.Title;
                    messageform.Message = ServiceProxy.ResourceService.LoadString("Text.ConfigFeatures.ResetExtended.Message");
                    messageform.Image = ServiceProxy.ResourceService.LoadBitmap("Image.Dialog.Message");
                    messageform.Buttons = MessageBoxButtons.YesNo;

                    // Yes resets the features and then switches modes; any other answer returns
                    // before the switch, so extended settings are never kept under standard mode.
                    if (messageform.ShowDialog() == DialogResult.Yes)
                    {
                        ICommand resetConfigFeatures = SAFWrapperProvider.New<ICommand>("XCT.BLW.ResetConfigFeaturesCmd");
                        resetConfigFeatures.Run();
                    }
                    else
                    {
                        return;
                    }
                }
                
                ICommand viewMode = SAFWrapperProvider.New<ICommand>("XCT.BLW.SetViewStandardModeCmd");
                viewMode.Run();
            }
            catch (Exception exc)
            {
                // Failures are logged but not shown to the user.
                ServiceProxy.Logging.AddEntry(exc);
            }
        }

        #endregion

        #region ICommandUI Members

        /// <summary>
        /// Updates the user interface.
        /// </summary>
        /// <param name="context">Current context.</param>
        public virtual void OnUpdateUI(IMenuItemContext context)
        {
            // Checked only in standard mode; a missing workspace leaves the item unchecked.
            if (WorkspaceProxy.Workspace != null && WorkspaceProxy.Workspace.Mode == UserMode.Standard)
                context.Checked = true;
            else
                context.Checked = false;
        }

        #endregion
    }
}
