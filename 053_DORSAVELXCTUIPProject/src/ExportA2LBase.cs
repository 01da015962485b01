/*
 * Provides static helpers for A2L export commands, which can only use it by deriving from it
 * because the constructor is protected. Three checks each show a dialog built from resource
 * strings when a problem is found and return whether the export may go on. One check blocks on an
 * invalid configuration, one lets the user continue despite config features not allowed in A2L,
 * and one blocks on an inconsistent calibration and page-switch setting. GetTargetFilePath asks
 * for the output path, preferring the file from the last A2L import session, and
 * AskToOpenTargetFile offers to open the written file. No call order is enforced here; each helper
 * works on its own.
 */
using FunctionLibrary.SAFWrapping;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows.Forms;
using DORSAVEL.XCT.BLC.Model;
using DORSAVEL.XCT.BLC.Project;
using DORSAVEL.XCT.GUI.Project;
using IConfigFeature = DORSAVEL.XCT.BLC.Model.IConfigFeature;
using PageSwitchMethodVersion = DORSAVEL.XCT.BLC.Project.PsmVersion;

namespace DORSAVEL.XCT.UIP.Project
{
    //======================================================================================================
    public class ExportA2LBase
    {
        #region Private constant definitions

        /// <summary>
        /// SAF identifier of the message form that every dialog created by these helpers uses.
        /// </summary>
        private const string MessageFormIdentifier = "XCT.GUI.MessageForm";
        private const string ErrorImageIdentifier = "Image.Dialog.Error";

        #endregion

        #region Protected methods

        //------------------------------------------------------------------------------------------------------
        protected ExportA2LBase()
        {
        }
        //------------------------------------------------------------------------------------------------------
        protected static bool CheckProjectValidity(IProject activeProject)
        {
            string configurationName;
            // configurationName is filled by the validity check and is read only when a problem
            // was found.
            EInvalidtyType invalidtyType = InvalidConfigurations.CheckProjectValidity(activeProject, out configurationName);

            if (invalidtyType != EInvalidtyType.None)
            {
                IMessageFormExtended invalidConfigurationDialog = SAFWrapperProvider.New<IMessageFormExtended>(MessageFormIdentifier);
                string message = string.Format(
                    ServiceProxy.ResourceService.LoadString("Text.A2LExport.InvalidProjectTitle"),
                    activeProject.Name
                );
                invalidConfigurationDialog.Title = message;
                invalidConfigurationDialog.Caption = message;

                // The type-specific text is looked up with a key built from the enum value's name,
                // so every EInvalidtyType value other than None needs its own resource entry.
                message = string.Format(
                    ServiceProxy.ResourceService.LoadString("Text.A2LExport.InvalidProjectMessage"),
                    configurationName,
                    ServiceProxy.ResourceService.LoadString("Text.A2LExport.InvalidProject." + invalidtyType.ToString()));
                invalidConfigurationDialog.Message = message;
                invalidConfigurationDialog.Image = ServiceProxy.ResourceService.LoadBitmap(ErrorImageIdentifier);
                invalidConfigurationDialog.Buttons = MessageBoxButtons.OK;                
                invalidConfigurationDialog.ShowDialog();
                // The dialog has only an OK button, and an invalid project always blocks the
                // export, whatever the user does in it.
                return false;
            }

            return true;
        }
        //------------------------------------------------------------------------------------------------------
        protected static bool IsA2LExportPossible(
            IProject activeProject,
            out bool configFeaturesValid)
        {
            // The dictionary is keyed by config feature, so each disallowed feature is listed
            // once, with one configuration that uses it.
            IDictionary<IConfigFeature, IConfiguration> unallowedA2LConfigFeatures = activeProject.GetA2LInvalidConfigFeatures();
            // The out value reports whether any disallowed feature exists, separately from the
            // return value, which reports whether the export may continue.
            configFeaturesValid = (unallowedA2LConfigFeatures.Count == 0);

            if (!configFeaturesValid)
            {
                StringBuilder unallowedConfigFeaturesSB = new StringBuilder();
                // The list starts with a line break, each entry starts on its own line, and two
                // line breaks end it; two features A and B give "\r\n\r\nA\r\nB\r\n\r\n".
                unallowedConfigFeaturesSB.Append("\r\n");
                foreach (KeyValuePair<IConfigFeature, IConfiguration> unallowedPair in unallowedA2LConfigFeatures)
                {
                    unallowedConfigFeaturesSB.Append("\r\n");
                    // The feature's Name is used as a resource key for its display text, and the
                    // configuration is shown by its Identifier.
                    string configNameText = string.Format(
                        ServiceProxy.ResourceService.LoadString("Text.A2LExport.UnallowedConfigFeature"),
                        ServiceProxy.ResourceService.LoadString(unallowedPair.Key.Name),
                        unallowedPair.Value.Identifier);
                    unallowedConfigFeaturesSB.Append(configNameText);
                }
                unallowedConfigFeaturesSB.Append("\r\n\r\n");
                string message = string.Format(
                    ServiceProxy.ResourceService.LoadString("Text.A2LExport.UnallowedConfigFeatureMessage"),
                    unallowedConfigFeaturesSB,
                    "\r\n"
                );

                //show invalid usage dialog message box
                IMessageFormExtended messageForm = SAFWrapperProvider.New<IMessageFormExtended>(MessageFormIdentifier);
                messageForm.Title = ServiceProxy.ResourceService.LoadString("Text.A2LExport.UnallowedConfigFeatureTitle");
                messageForm.Caption = ServiceProxy.ResourceService.LoadString("Text.A2LExport.UnallowedConfigFeatureTitle");
                messageForm.Message = message;
                messageForm.Image = ServiceProxy.ResourceService.LoadBitmap(ErrorImageIdentifier);
                messageForm.Buttons = MessageBoxButtons.YesNo;
                // Only No stops the export; Yes lets it continue even though disallowed config
                // features exist.
                if (messageForm.ShowDialog() == DialogResult.No)
                {
                    return false;
                }
            }

            return true;
        }
        //------------------------------------------------------------------------------------------------------
        protected static bool ValidateCalibrationMethodPageSwitchMethodConsistency(
            IProject activeProject)
        {
            // True when any active Lert version is Unknown or Network.
            bool invalidLertVersionForA2LExport
                    = activeProject.ProjectData.CalibrationHandles.ActiveLertVersions.Contains(LertVersions.Unknown)
                    || activeProject.ProjectData.CalibrationHandles.ActiveLertVersions.Contains(LertVersions.Network);

            // Any page switch method version other than NotSet counts as set.
            bool invalidPageSwitchMethodForA2LExport
                    = activeProject.ProjectData.PageSwitchMethod.Version != PageSwitchMethodVersion.NotSet;

            bool duplicateA2LExportToLookByRelatedPageSwitchMethod = invalidLertVersionForA2LExport && invalidPageSwitchMethodForA2LExport;

            // The export is blocked only when at least one configuration supports calibration, an
            // Unknown or Network Lert version is active, and a page switch method is set.
            if (IsCalibrationSupported(activeProject) && duplicateA2LExportToLookByRelatedPageSwitchMethod)
            {
                IMessageFormExtended invalidPageSwitchMethodSettingsDialog = SAFWrapperProvider.New<IMessageFormExtended>(MessageFormIdentifier);
                string message = string.Format(
                    ServiceProxy.ResourceService.LoadString("Text.A2LExport.InvalidProjectTitle"),
                    activeProject.Name
                );
                invalidPageSwitchMethodSettingsDialog.Title = message;
                invalidPageSwitchMethodSettingsDialog.Caption = message;

                // The message is filled with the display texts for the unknown Lert version and
                // for the not-used option.
                message = string.Format(
                    ServiceProxy.ResourceService.LoadString("Text.A2LExport.PageSwitchMustBeDisabledIfNoCalibrationMethod"),
                    ServiceProxy.ResourceService.LoadString("Text.LertEditor.Versions.Unknown"),
                    ServiceProxy.ResourceService.LoadString("Text.TriggerEditor.NotUsed"));
                invalidPageSwitchMethodSettingsDialog.Message = message;

                invalidPageSwitchMethodSettingsDialog.Image = ServiceProxy.ResourceService.LoadBitmap(ErrorImageIdentifier);
                invalidPageSwitchMethodSettingsDialog.Buttons = MessageBoxButtons.OK;
                invalidPageSwitchMethodSettingsDialog.ShowDialog();
                return false;
            }

            return true;
        }

        private static bool IsCalibrationSupported(IProject project)
        {
            // Calibration counts as supported as soon as one configuration has an available
            // overlay layout; a project with no configurations returns false.
            foreach (IConfiguration configuration in project.Configurations)
            {
                if (configuration.ModelData.VisualParameters.OverlayLayout.IsAvailable)
                {
                    return true;
                }
            }

            return false;
        }

        //------------------------------------------------------------------------------------------------------
        protected static string GetTargetFilePath(
            IProject activeProject,
            bool fileMustAlreadyExist,
            bool useXcpSessionFilePath)
        {
            // initialize a new file save dialog
            SaveFileDialog saveFileDialog = new SaveFileDialog();

            // When the caller requires an existing file, the dialog does not accept a name that
            // does not exist yet.
            saveFileDialog.CheckFileExists = fileMustAlreadyExist;
            // The path from the last A2L import session is offered only while that file still
            // exists; otherwise the dialog starts in the project's folder with the project file's
            // name plus .a2l, so a project file Motor.prj gives Motor.a2l.
            if (useXcpSessionFilePath && File.Exists(Helpers.A2LSession.FilePath))
            {
                // set specific settings of XCP session
                saveFileDialog.InitialDirectory = Path.GetDirectoryName(Helpers.A2LSession.FilePath);
                saveFileDialog.FileName = Path.GetFileName(Helpers.A2LSession.FilePath);
            }
            else
            {
                 // It is important to be able to compare ECU projects with the loaded .a2l-files on following
                // sessions. This is why the .a2l-files are named system standard conform: (Project name).a2l.
                string initialDirectory = Path.GetDirectoryName(activeProject.FilePath);
                string initialFileName = Path.GetFileNameWithoutExtension(activeProject.FilePath) + ".a2l";

                // set standard settings of .a2l-file generation
                saveFileDialog.InitialDirectory = initialDirectory;
                saveFileDialog.FileName = initialFileName;
            }

            // customize the file save dialog
            saveFileDialog.DefaultExt = "a2l";
            saveFileDialog.Filter = "A2L Files (*.a2l)|*.a2l|All Files (*.*)|*.*";

            // show the dialog and return the chosen file path, or null if cancelled
            if (saveFileDialog.ShowDialog() == DialogResult.Cancel)
            {
                return null;
            }

            return saveFileDialog.FileName;
        }
        //------------------------------------------------------------------------------------------------------
        protected static void AskToOpenTargetFile(
            string filePath)
        {
            IMessageFormExtended messageForm = SAFWrapperProvider.New<IMessageFormExtended>(MessageFormIdentifier);
            messageForm.Title = ServiceProxy.ResourceService.LoadString("Text.A2LExport.FileCreatedSucessfully");
            messageForm.Caption = ServiceProxy.ResourceService.LoadString("Text.A2LExport.FileCreatedSucessfully");
            messageForm.Message = string.Format(ServiceProxy.ResourceService.LoadString("Text.A2LExport.OpenFile"), filePath);
            messageForm.Image = ServiceProxy.ResourceService.LoadBitmap("Image.Dialog.Message");
            messageForm.Buttons = MessageBoxButtons.YesNo;

            // open a2l file with its associated application
            if (messageForm.ShowDialog() == DialogResult.Yes)
            {
                System.Diagnostics.Process.Start(filePath);
            }
        }
        #endregion
    }
    //======================================================================================================
}
