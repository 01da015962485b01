using DORSAVEL.XCT.ASC.Logging;
using DORSAVEL.XCT.GUI.Project;
using FunctionLibrary;
using FunctionLibrary.SAFWrapping;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Solrolin.Framework.Core.Commands;
using Solrolin.Framework.Core.GAL;

namespace DORSAVEL.XCT.UIP.HardwareList
{
    /// <summary>
    /// Searches for connected hardware in the background while a busy dialog is shown.
    /// </summary>
    public class RefreshHardwareCmd : IContextMenuCommand
    {
        public void Run()
        {
            // With Ctrl and Shift held the search is skipped completely.
            if ((Control.ModifierKeys & Keys.Control) == Keys.Control &&
                (Control.ModifierKeys & Keys.Shift) == Keys.Shift)
            {
                return;
            }
            ServiceProxy.Logging.AddResourceEntry("Text.Device.SearchingForDevices", LoggingLevel.INFO);
            IBusyMessageForm busyDlg = SAFWrapperProvider.New<IBusyMessageForm>("XCT.GUI.BusyMessageForm");
            busyDlg.Title = ServiceProxy.ResourceService.LoadString("Text.Dialog.SearchForHardware");
            busyDlg.Caption = busyDlg.Title;
            busyDlg.Image = ServiceProxy.ResourceService.LoadBitmap("Image.Dialog.SearchForHardware");
            busyDlg.Message = ServiceProxy.ResourceService.LoadString("Text.Dialog.SearchingForDevices");

            BackgroundWorker wsScan = new BackgroundWorker();
            // The search runs on a worker thread; the completed handler closes the busy dialog
            // whatever the outcome.
            wsScan.DoWork += (object sender, DoWorkEventArgs args) => { RunInternal(); };
            wsScan.RunWorkerCompleted += (object sender, RunWorkerCompletedEventArgs e) => { busyDlg.HideWindow(); };

            // The dialog is shown before the worker starts, so the completed handler always has a
            // visible window to hide.
            busyDlg.ShowNonModal();
            wsScan.RunWorkerAsync();
        }

        /// <summary>
        /// Only debug builds keep calls to this; in release builds the calls are removed.
        /// </summary>
        [Conditional("DEBUG")]
        private static void SimulateConfigurationDownlolad()
        {
            // let user to choose wanted configuration file: 
            OpenFileDialog browseForInitialConfigurationDlg = new OpenFileDialog();
            // The same dialog is used twice: first for the initial configuration, then for the
            // current one.
            browseForInitialConfigurationDlg.Filter = "XML Files (*.xml)|*.xml|All Files (*.*)|*.*";
            browseForInitialConfigurationDlg.Title = "Open Desired Configuration";
            if (browseForInitialConfigurationDlg.ShowDialog() != DialogResult.OK)
                return;

            // let's make a temporary copy of the chosen configuration, since we're going to modify it:
            string initialConfigurationPath = browseForInitialConfigurationDlg.FileName.Replace(".xml", ".prep.xml");
            // Overwrite is allowed, so an old .prep.xml left from an earlier run is replaced.
            File.Copy(browseForInitialConfigurationDlg.FileName, initialConfigurationPath, true);

            // if ECU initialization fails due to some reason and we configure the ECU using DOWNLOAD,
            // XETK can not also be initialized. That case we need to convert V values to H values in ETK_XETKdata:
            // since the configuration which is collected from XETK won't contains H values. Also it cannot contain V values
            // since it has never been programmed.
            ETK_XETK_DATA initialConfiguration = PrepareETkXetkData(initialConfigurationPath);

            // the chosen configuration is the initial one after the download operation:
            browseForInitialConfigurationDlg.Title = "Open Current Configuration";
            if (browseForInitialConfigurationDlg.ShowDialog() != DialogResult.OK)
                return;

            // let's make a temporary copy of the chosen configuration, since we're going to modify it:
            string currentConfigurationPath = browseForInitialConfigurationDlg.FileName.Replace(".xml", ".prep.xml");
            File.Copy(browseForInitialConfigurationDlg.FileName, currentConfigurationPath, true);
            // if an ECU and XETK is already programmed, then the configuration which is collected from XETK will contains 
            // V values. We need to convert them to H values: 
            ETK_XETK_DATA currentConfiguration = PrepareETkXetkData(currentConfigurationPath);

            // A failed comparison is only logged; the temporary copies are still deleted
            // afterwards.
            try
            {
                // now simulate the final comparison after the download operation:
                FunctionLibrary.OhiDataTransformer.Compare(initialConfiguration, currentConfiguration, true);

                ServiceProxy.Logging.AddEntry("Configuration download simulation done.", LoggingLevel.INFO);
            }
            catch (Exception e)
            {
                ServiceProxy.Logging.AddEntry(e.Message, LoggingLevel.ERROR);
            }

            // If either file dialog is cancelled, this is not reached and the copies made so far
            // stay on disk.
            File.Delete(initialConfigurationPath);
            File.Delete(currentConfigurationPath);
        }

        /// <summary>
        /// Rewrites the file in place, then loads it: the AML version is forced and hex values
        /// inside element text become decimal.
        /// </summary>
        static ETK_XETK_DATA PrepareETkXetkData(string filePath)
        {
            // Before deserializing the configuration file, we should convert all V revisions to number formats with H extentions:
            string fileContent = File.ReadAllText(filePath);
            System.Text.RegularExpressions.Match mtc = System.Text.RegularExpressions.Regex.Match(fileContent, "<AMLVersion>.*?</AMLVersion>",
                                                                                                   System.Text.RegularExpressions.RegexOptions.Singleline);
            if (mtc.Success)
                fileContent = fileContent.Replace(mtc.Value, String.Format("<AMLVersion>{0}</AMLVersion>", "Version_1_9"));
            ulong regValue = 0;
            foreach (System.Text.RegularExpressions.Match mtch in System.Text.RegularExpressions.Regex.Matches(fileContent, "0x[0-9a-fA-F]+",
                                                                                                               System.Text.RegularExpressions.RegexOptions.Singleline))
            {
                FunctionLibrary.Converters.TryGetULongValue(mtch.Value, out regValue);
                // Only values standing alone between > and < are replaced; for example >0x1F<
                // becomes >31<, while hex inside attributes or longer text is left as it is.
                fileContent = fileContent.Replace(">" + mtch.Value + "<", ">" + regValue + "<");
            }
            File.WriteAllText(filePath, fileContent);

            return FunctionLibrary.OhiDataTransformer.LoadFromFile(filePath);
        }

        /// <summary>
        /// Runs on the worker thread; errors are gathered in the error buffer and shown together
        /// once the search ends.
        /// </summary>
        private void RunInternal()
        {
            try
            {
                // Clears old errors first, so the count below only reflects this search.
                ServiceProxy.ErrorMessaging.ClearErrors();

                try
                {
                    ICommand cmd = SAFWrapperProvider.New<ICommand>("XCT.BLW.RefreshHardwareCmd");
                    cmd.Run();
                }
                catch (System.ApplicationException ae)
                {
                    // Application exceptions carry a message meant for the user, so it goes into
                    // the error buffer.
                    ServiceProxy.Logging.AddEntry(ae);
                    ServiceProxy.ErrorBuffer.Add(ae.Message);
                }
                catch (System.Exception e)
                {
                    ServiceProxy.Logging.AddEntry(e);
                    // Other exceptions add an empty entry, so the error count still triggers the
                    // dialog without showing internal text.
                    ServiceProxy.ErrorBuffer.Add("");
                }
                if (ServiceProxy.ErrorMessaging.CountErrors() > 0)
                {
                    string title = ServiceProxy.ResourceService.LoadString("Text.Dialog.RefreshHardware.Title");
                    string info = ServiceProxy.ResourceService.LoadString("Text.Dialog.RefreshHardware.Error");
                    ServiceProxy.ErrorMessaging.ShowErrors(title, info);
                    ServiceProxy.ErrorMessaging.ClearErrors();
                }
            }
            catch (Exception ex)
            {
                // The outer handler keeps exceptions from escaping onto the worker thread.
                ServiceProxy.Logging.AddEntry(ex);
            }
        }

        #region IMenuCommand Members

        /// <summary>
        /// Always enabled, so a search can be started even when no device is selected.
        /// </summary>
        public virtual void OnUpdateUI(IMenuItemContext context)
        {
            context.Enabled = true;
        }

        #endregion

        #region IContextMenuCommand Member
        /// <summary>
        /// Diese Methode wird aufgerufen, bevor das Command im Contextmenü erzeugt wird.
        /// Die Methode setzt den korrekten Context des Commands
        /// </summary>
        /// <param name="context">Object, welches den Context des Menu-Commands darstellt
        /// Das Object ist abhängig von der Contextsensitivität des Commands
        /// 
        /// </param>
        public void SetContext(object context)
        {
            // Wird vom Workbench aufgerufen, bevor das Menu angezeigt wird. 
            // Ist nur notwendig, wenn von diesem Command bei der Menu-Darstellung
            // auf den Context eines anderen Commands zurückgegriffen wird.        
        }
        #endregion
    } // class RefreshHardwareCmd


} // namespace DORSAVEL.XCT.UIP.HardwareList
