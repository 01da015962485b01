/*
 * Lists the fixed drives with their free space and marks those that cannot hold the installation.
 * Initialize fills the list view from DorsavelDriveInfo.GetDrives and stores each drive object in
 * its row's Tag. UpdateRequiredDiskspace then adds up the package sizes per target folder, writes
 * the total into the label through a translated format string, and runs CheckRequiredSpace on each
 * row. UpdateRequiredDiskspace only walks rows that already exist, so Initialize has to run first.
 */
using System;
using System.Windows.Forms;
using System.Globalization;
using System.Diagnostics.CodeAnalysis;

using DORSAVEL.GENESIS.Bootstrapper.Checks;
using DORSAVEL.GENESIS.Bootstrapper.Interfaces;
using DORSAVEL.GENESIS.Bootstrapper.Utilities;

namespace DORSAVEL.GENESIS.Bootstrapper.WizardPages
{
    public partial class RequiredDiskSpace : UserControl
    {
        private ILocaleManager localeManager;

        #region constructors

        /// <summary>
        /// constructor
        /// </summary>
        public RequiredDiskSpace()
        {
            this.InitializeComponent();
            // The column headers only exist after InitializeComponent, so the translated header
            // texts below can only replace the designer texts at this point.
            this.localeManager = BootstrapperLogic.Instance.CreateLocaleManager(typeof(RequiredDiskSpace));
            this.columnHeaderDrive.Text = this.localeManager.GetBestTranslation("DriveColumnHeader.Text");
            this.columnHeaderFreeSpace.Text = this.localeManager.GetBestTranslation("FreeSpaceColumnHeader.Text");
        }

        #endregion

        #region internal functions

        [SuppressMessage("Microsoft.Design", "CA1031", Justification = "Any type of exeption should be catched and logged.")]
        internal void Initialize()
        {
            // Clearing first lets Initialize be called again without listing the same drives
            // twice.
            this.listDiskSpace.Items.Clear();
            foreach (DorsavelDriveInfo drive in DorsavelDriveInfo.GetDrives())
            {
                // Only fixed drives are listed, so removable, network and optical drives are never
                // checked for space.
                if (drive.DriveType == System.IO.DriveType.Fixed)
                {
                    // Each drive has its own try block. If building one row throws, only that
                    // drive is logged and left out, and the remaining drives are still listed.
                    try
                    {
                        ListViewItem item = new ListViewItem(drive.Name);
                        item.SubItems.Add(DiskSpaceCheck.ConvertSizeToString(drive.AvailableFreeSpace));
                        item.SubItems.Add(string.Empty);
                        // CheckRequiredSpace reads the drive back from the Tag to compare its free
                        // space.
                        item.Tag = drive;
                        this.listDiskSpace.Items.Add(item);
                    }
                    catch (Exception ex)
                    {
                        Logger.LogWriter.WriteLogWarning(string.Format(CultureInfo.CurrentCulture, "There was an exception: {0}", ex.Message));
                    }
                }
            }
        }

        internal void UpdateRequiredDiskspace()
        {
            long requiredSpaceCommonFiles = DiskSpaceCheck.GetRequiredDiskSpace(DiskSpaceCheck.ETargetFolder.CommonFiles, BootstrapperLogic.Instance.BootstrapperConfiguration.Packages);
            long requiredSpaceProgramFiles = DiskSpaceCheck.GetRequiredDiskSpace(DiskSpaceCheck.ETargetFolder.ProgramFiles, BootstrapperLogic.Instance.BootstrapperConfiguration.Packages);
            long requiredSpaceMsiCache = DiskSpaceCheck.GetRequiredDiskSpace(DiskSpaceCheck.ETargetFolder.MsiCache, BootstrapperLogic.Instance.BootstrapperConfiguration.Packages);
            // The package requirements are split by target folder because the MSI cache part only
            // counts on the drive that holds the cache.
            string msiCacheDrive = DiskSpaceCheck.GetDriveName(DiskSpaceCheck.ETargetFolder.MsiCache);

            // Total disk space required 
            long totalSpaceRequired = requiredSpaceCommonFiles + requiredSpaceProgramFiles + requiredSpaceMsiCache;
            // Disk space required on program files drives, not required on cache drive
            long totalSpaceRequiredPf = requiredSpaceCommonFiles + requiredSpaceProgramFiles;

            this.lblRequiredSpace.Text = string.Format(CultureInfo.InvariantCulture, this.localeManager.GetBestTranslation("lblRequiredSpaceMessage.Text"), DiskSpaceCheck.ConvertSizeToString(totalSpaceRequired));

            // The loop does not stop at the first short drive, so every drive that lacks space
            // gets coloured.
            bool anyDriveWithoutSpace = false;
            foreach (ListViewItem item in this.listDiskSpace.Items)
            {
                // A row's name must equal the cache drive name, ignoring case, for it to get the
                // full total. For example, with 100 MB common files, 400 MB program files and 300
                // MB cache, the cache drive needs 800 MB and every other fixed drive needs 500 MB.
                bool driveHasSpace = this.CheckRequiredSpace(item, (item.SubItems[0].Text.Equals(msiCacheDrive, StringComparison.OrdinalIgnoreCase) ? totalSpaceRequired : totalSpaceRequiredPf));
                if (!driveHasSpace)
                {
                    anyDriveWithoutSpace = true;
                }
            }

            if (anyDriveWithoutSpace)
            {
                // The error text is added once, however many drives are short.
                this.lblRequiredSpace.Text += this.localeManager.GetBestTranslation("RequiredSpaceError.Text");
            }
        }

        /// <summary>
        /// Returns false only when the row holds a drive whose free space is below the requirement.
        /// A null row, or a row without a drive in its Tag, counts as having enough space.
        /// </summary>
        private bool CheckRequiredSpace(ListViewItem item, long requiredSpace)
        {
            if (item == null)
            {
                return true;
            }

            DorsavelDriveInfo client = item.Tag as DorsavelDriveInfo;
            if (client == null)
            {
                return true;
            }

            // The test is strictly less than, so free space equal to the requirement passes.
            if (client.AvailableFreeSpace < requiredSpace)
            {
                item.ForeColor = System.Drawing.Color.Red;
                item.ToolTipText = this.localeManager.GetBestTranslation("RequiredSpaceError.Text");
                return false;
            }

            return true;
        }

        #endregion internal functions

        #region dispose
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion dispose
    }
}
