/*
 * Merges A2L entries generated from the active project into an existing A2L file chosen as the
 * target, inside FileImportExportFramework.Run with its title and error resource keys. Run returns
 * early at the first failing step: no active project, an invalid project, a project without a file
 * path, an export that is not possible, inconsistent calibration and page-switch methods, or no
 * target path. It then parses the target file to find which supported XCP transport layer
 * instances its XCPplus IF_DATA block declares, and lets the user pick among them. Export settings
 * are built from the project's general data and that choice, and the merged text returned by
 * GetA2LMerge overwrites the target file as UTF-8.
 */
using DORSAVEL.XCT.BLC.Project;
using DORSAVEL.XCT.GUI.Project;
using DORSAVEL.XCT.UIP.Project.Helpers;
using FunctionLibrary;
using FunctionLibrary.A2LStructureHandling;
using FunctionLibrary.SAFWrapping;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Solrolin.Framework.Core.Commands;
using Solrolin.Framework.Core.GAL;
using Converters = FunctionLibrary.Converters;

namespace DORSAVEL.XCT.UIP.Project
{
    public class MergeA2LEntriesIntoExistingFileCmd : ExportA2LBase, IMenuCommand
    {
        private const string XcpOnTcpIp = "XCP_ON_TCP_IP";
        private const string XcpOnUdpIp = "XCP_ON_UDP_IP";
        /// <summary>
        /// Fixed order of the transport layers looked for in the target file; it also sets the
        /// order of the list offered to the user.
        /// </summary>
        private static readonly string[] SupportedTransportLayers = new[] { XcpOnTcpIp, XcpOnUdpIp };

        public void Run()
        {

            FileImportExportFramework.Run(delegate(IBusyMessageForm msgForm)
            {
                // Errors are cleared before the checks, so only problems from this merge remain
                // for the final error report.
                ServiceProxy.ErrorMessaging.ClearErrors();
                // Retrieve current project
                IProject project = WorkspaceProxy.Workspace.ActiveProject;

                if (project != null)
                {
                    if (!CheckProjectValidity(project))
                    {
                        return;
                    }
                    if (!string.IsNullOrEmpty(project.FilePath))
                    {
                        bool calMethodBasedRestrictions;
                        if (!IsA2LExportPossible(project, out calMethodBasedRestrictions))
                        {
                            return;
                        }
                        // Check if the page/switch method and the calibration method of each config is consistent
                        if (!ValidateCalibrationMethodPageSwitchMethodConsistency(project))
                        {
                            return;
                        }

                        // A null target path ends the merge without changing any file.
                        string filePath = GetTargetFilePath(project, true, true);
                        if (filePath == null)
                        {
                            return;
                        }

                        List<string> xcpTransportLayerInst = new List<string>();

                        string[] possibleTransportLayers = GetXcpTransportLayersFromFile(filePath);
                        // If no supported transport layer is found, the dialog is skipped and both
                        // Tcp and Udp end up false; otherwise, cancelling the dialog aborts the
                        // merge.
                        if (possibleTransportLayers.Length != 0)
                        {
                            ITransportLayerSelectionForm transportLayerSelectionForm = SAFWrapperProvider.New<ITransportLayerSelectionForm>("XCT.GUI.TransportLayerSelectionForm");
                            transportLayerSelectionForm.SetPossibleTransportLayers(possibleTransportLayers);
                            if (transportLayerSelectionForm.ShowDialog() != DialogResult.OK)
                            {
                                return;
                            }
                            // Only the user's selection counts. For example, a file declaring both
                            // layers with only XCP_ON_UDP_IP ticked gives Udp true and Tcp false.
                            xcpTransportLayerInst.AddRange(transportLayerSelectionForm.SelectedTransportLayers);
                        }

                        IA2LExportSettings settings = SAFWrapperProvider.New<IA2LExportSettings>("XCT.BLC.A2LExportSettings");
                        // Model-based restrictions are adapted from all project configurations
                        // before the export flags below are set.
                        settings.AdaptModelBasedRestrictions(project.Configurations);
                        IGeneralProjectData generalProjectData = project.ProjectData.GeneralProjectData;

                        settings.IncludeTdmRastersForXcp = true;
                        settings.EtkXetkExport = true;
                        settings.XcpExport = true;
                        settings.SyncDmaStimExport = true;
                        // A missing IP address falls back to
                        // GlobalConstants.DEFAULT_DEVICE_IP_ADDRESS; the port and transport layer
                        // instance values are taken as stored.
                        settings.IpAddress = generalProjectData.IPAddress ?? GlobalConstants.DEFAULT_DEVICE_IP_ADDRESS;
                        settings.SelectedEtkXetkAmlVersion = Converters.VersionStringToValue(generalProjectData.EtkXetkAmlVersion);
                        settings.SelectedXcpVersion = 1;
                        settings.Port = generalProjectData.XcpPort;
                        settings.Tcp = xcpTransportLayerInst.Contains(XcpOnTcpIp);
                        settings.TransportLayerIntanceTcp = generalProjectData.TcpTransportLayerInstance;
                        settings.Udp = xcpTransportLayerInst.Contains(XcpOnUdpIp);
                        settings.TransportLayerIntanceUdp = generalProjectData.UdpTransportLayerInstance;

                        // The merge result is computed from the settings and the target path
                        // before the file is rewritten with its A2LExport text.
                        A2lExportResult exportResult = project.GetA2LMerge(settings, filePath);

                        // The whole file is replaced, not appended to. An exception in GetA2LMerge
                        // leaves the file untouched, because writing happens only after it
                        // returns.
                        File.WriteAllText(filePath, exportResult.A2LExport, Encoding.UTF8);
                        ServiceProxy.Logging.AddResourceEntry("Text.A2LExport.ExportSucceeded", ASC.Logging.LoggingLevel.Info, filePath);
                        AskToOpenTargetFile(filePath);
                    }
                }
            }, "Text.Dialog.A2L.ExportA2lEntries.Title", "Text.Dialog.A2L.ExportA2lEntries.Error");
        }

        public void OnUpdateUI(IMenuItemContext context)
        {
            // Enabled only when the workspace has an active project; validity and the project's
            // file path are checked later in Run.
            context.Enabled = WorkspaceProxy.Workspace != null && WorkspaceProxy.Workspace.ActiveProject != null;
        }

        private static string[] GetXcpTransportLayersFromFile(string filePath)
        {
            A2LStructureScanner structureScanner = new A2LStructureScanner();
            // The scanner is initialized from the file before the parser is built on it.
            // ParseDocument fills the builder, whose RootBlock is then searched.
            structureScanner.InitializeFromFile(filePath);

            A2LStructureBuilder structureBuilder = new A2LStructureBuilder();
            A2LStructureParser structureParser = new A2LStructureParser(structureScanner, structureBuilder);
            structureParser.ParseDocument();

            // Looks up the IF_DATA block named XCPplus under MODULE; a file without it yields an
            // empty array, which skips the selection dialog.
            var a2LXCPBlock = A2LStructureBlock.GetBlock(structureBuilder.RootBlock, "MODULE/IF_DATA:XCPplus");
            if (a2LXCPBlock == null)
            {
                return new string[0];
            }

            var result = new List<string>();
            foreach (var transportLayerInst in SupportedTransportLayers)
            {
                // A layer is reported when the XCPplus block has a sub-block of exactly that name;
                // e.g. a block with only XCP_ON_TCP_IP gives [XCP_ON_TCP_IP].
                if (a2LXCPBlock.GetSubBlock(transportLayerInst) != null)
                {
                    result.Add(transportLayerInst);
                }
            }
            return result.ToArray();
        }
    }
}
