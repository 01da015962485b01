/*
 * Exports the active project's A2L entries to a target file, plus one file per monitoring variable
 * export written next to it. The work runs inside the callback given to
 * FileImportExportFramework.Run, where a chain of checks from ExportA2LBase can end the export
 * early. An options dialog is then set up from export settings adapted to the project's
 * configurations. Its choices and the project's general data are copied into those settings, which
 * produce the export text. That text is written and logged before the user is asked about opening
 * the target file.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Solrolin.Framework.Core.Commands;
using Solrolin.Framework.Core.GAL;
using DORSAVEL.XCT.BLC.Project;
using DORSAVEL.XCT.GUI;
using FunctionLibrary;
using FunctionLibrary.SAFWrapping;
using DORSAVEL.XCT.ASC.Logging;
using DORSAVEL.XCT.BLW.Project;
using DORSAVEL.XCT.GUI.Project;

namespace DORSAVEL.XCT.UIP.Project
{
	public class ExportA2lEntriesCmd : ExportA2LBase, IMenuCommand
	{
        #region ICommand Members

        public void Run()
        {
            // Errors left by earlier commands are cleared before the export starts.
            ServiceProxy.ErrorMessaging.ClearErrors();

            Project.Helpers.FileImportExportFramework.Run((msgForm) =>
            {
                IProject project = WorkspaceProxy.Workspace.ActiveProject;
                if (project != null)
                {
                    // A failed check, or a null target path below, returns from the callback
                    // without writing any file.
                    if (!CheckProjectValidity(project))
                        return;

                    // A project without a file path exports nothing and shows no message.
                    if (!String.IsNullOrEmpty(project.FilePath))
                    {
                        bool areFeaturesValid;
                        if (!IsA2LExportPossible(project, out areFeaturesValid))
                            return;

                        if (!ValidateCalibrationMethodPageSwitchMethodConsistency(project))
                            return;

                        string targetFilePath;
                        targetFilePath = GetTargetFilePath(project, false, false);
                        if (targetFilePath == null)
                        {
                            return;
                        }

                        IGeneralProjectData generalProjectData = project.ProjectData.GeneralProjectData;

                        // check supported device
                        IA2LExportSettings settings = SAFWrapperProvider.New<IA2LExportSettings>("XCT.BLC.A2LExportSettings");
                        // Adapted to the configurations before XcpExportSupported is read, so the
                        // dialog's XCP availability follows the models in the project.
                        settings.AdaptModelBasedRestrictions(project.Configurations);
                        bool xcpSupported = settings.XcpExportSupported;


                        IA2LExportForm form = SAFWrapperProvider.New<IA2LExportForm>("XCT.GUI.A2LExportForm");

                        form.Title = ServiceProxy.ResourceService.LoadString("Text.A2LExport.Title");
                        form.Caption = ServiceProxy.ResourceService.LoadString("Text.A2lExport.Message");
                        form.Message = ServiceProxy.ResourceService.LoadString("Text.A2lExport.AdditionalMessage");
                        form.Image = ServiceProxy.ResourceService.LoadBitmap("Image.Dialog.Export");
                        form.Buttons = MessageBoxButtons.OKCancel;
                        // Preset from the application setting, which is written back after OK so
                        // the next export starts with the last choice.
                        form.IncludeTDMForXCP = WorkspaceProxy.ApplicationSettings.ExportTDMforXCP;

                        form.IsXCPSupported(xcpSupported);
                        form.IsSynchronizedDmaStimSupported(settings.SyncDmaStimSupported);
                        form.AreConfigurationFeaturesValid(areFeaturesValid);
                        if (form.ShowDialog() != DialogResult.OK)
                        {
                            return;
                        }

                        settings.IncludeTdmRastersForXcp = form.IncludeTDMForXCP;
                        settings.EtkXetkExport = form.IF_DATA_ETK_XETK;
                        // Version strings are converted only for the IF_DATA parts the user
                        // selected. Likewise, the IP address, port and TCP/UDP transport settings
                        // are copied only when XCP is exported.
                        if (settings.EtkXetkExport)
                        {
                            settings.SelectedEtkXetkAmlVersion = Converters.VersionStringToValue(generalProjectData.EtkXetkAmlVersion);
                        }
                        settings.XcpExport = form.IF_DATA_XCP;
                        if (settings.XcpExport)
                        {
                            settings.SelectedXcpVersion = Converters.VersionStringToValue(generalProjectData.XcpAmlVersion);
                            settings.IpAddress = generalProjectData.IPAddress;
                            settings.Port = generalProjectData.XcpPort;

                            settings.Tcp = form.Tcp;
                            settings.TransportLayerIntanceTcp = generalProjectData.TcpTransportLayerInstance;
                            settings.Udp = form.Udp;
                            settings.TransportLayerIntanceUdp = generalProjectData.UdpTransportLayerInstance;
                        }
                        settings.SyncDmaStimExport = form.IF_DATA_SYNCHRONIZED_DMA_STIM;

                        WorkspaceProxy.ApplicationSettings.ExportTDMforXCP = settings.IncludeTdmRastersForXcp;

                        // Built from the completed settings; the result holds the A2L text and the
                        // monitoring variable exports.
                        A2lExportResult exportResult = project.GetA2lExport(settings);

                        // WriteAllText creates the target file or overwrites an existing one.
                        File.WriteAllText(targetFilePath, exportResult.A2LExport);
                        ServiceProxy.Logging.AddResourceEntry("Text.A2LExport.ExportSucceeded", LoggingLevel.Information, targetFilePath);

                        string containingDir = Path.GetDirectoryName(targetFilePath);
                        // Each monitoring variable export is written into the target's directory
                        // under its own name, replacing any file already there. For example,
                        // target out\proj.a2l with an export named vars.txt gives out\vars.txt.
                        foreach (MonitoringVariableExportInfo monitoringVariableExport in exportResult.MonitoringVariableExports)
                        {
                            string file = Path.Combine(containingDir, monitoringVariableExport.Name);
                            File.WriteAllText(file, monitoringVariableExport.Content);
                            ServiceProxy.Logging.AddResourceEntry("Text.A2LExport.ExportSucceeded", LoggingLevel.Information, file);
                        }

                        AskToOpenTargetFile(targetFilePath);
                    }
                }
            }, "Text.Dialog.A2L.ExportA2lEntries.Title", "Text.Dialog.A2L.ExportA2lEntries.Error");
        }

        /// <summary>
        /// Enabled only while the workspace has an active project.
        /// </summary>
        public void OnUpdateUI(IMenuItemContext context)
        {
            context.Enabled = (WorkspaceProxy.Workspace != null) && (WorkspaceProxy.Workspace.ActiveProject != null);
        }

        #endregion
    }
}
