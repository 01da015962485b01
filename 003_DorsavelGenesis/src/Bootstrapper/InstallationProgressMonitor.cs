namespace DORSAVEL.GENESIS.Bootstrapper
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using DORSAVEL.GENESIS.Bootstrapper.Interfaces;
    using DORSAVEL.GENESIS.Logger;

    /// <summary>
    /// Class for monitoring whole installation process in terms of progress and status.
    /// </summary>
    public static class InstallationProgressMonitor
    {
        #region Fields

        /// <summary>
        /// Fields to track the bar progress.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1810:InitializeReferenceTypeStaticFieldsInline", Justification = "Static constructor initializes parameters of the times. These parameters can't be initializes at the definition.")]
        private static int barProgress;

        /// <summary>
        /// The timer progress.
        /// </summary>
        private static readonly System.Timers.Timer timerProgress;

        /// <summary>
        /// The progress bar map.
        /// </summary>
        private static Dictionary<IInstallerPackage, int> progressBarMap;

        /// <summary>
        /// The initial progress bar map.
        /// </summary>
        private static Dictionary<IInstallerPackage, int> initialProgressBarMap;

        /// <summary>
        /// The progress bar steps.
        /// </summary>
        private static readonly Dictionary<IInstallerPackage, int> progressBarSteps;

        /// <summary>
        /// The package being processed.
        /// </summary>
        private static IInstallerPackage packageBeingProcessed;

        /// <summary>
        /// Maximum Progress count.
        /// </summary>
        private const int BarProgressMaximum = 1000;

        /// <summary>
        /// Minimum Progress count.
        /// </summary>
        private const int BarProgressMinimum = 10;
        #endregion Fields

        #region Constructors

        /// <summary>
        /// Initializes static members of the <see cref="InstallationProgressMonitor"/> class.
        /// </summary>
        static InstallationProgressMonitor()
        {
            // The bar starts at BarProgressMinimum, not zero, so the usable span is 1000 - 10 =
            // 990 units shared among the packages.
            barProgress = BarProgressMinimum;
            timerProgress = new System.Timers.Timer();
            progressBarMap = new Dictionary<IInstallerPackage, int>();
            initialProgressBarMap = new Dictionary<IInstallerPackage, int>();
            progressBarSteps = new Dictionary<IInstallerPackage, int>();

            // initialize the progress timer
            timerProgress.Interval = 1000;
            // Elapsed runs on a thread-pool thread, so the tick handler touches the maps and
            // barProgress concurrently with the Schedule and Update methods; nothing here locks
            // them.
            timerProgress.Elapsed += TimerProgress_Tick;
        }
        #endregion Constructors

        #region Event
        /// <summary>
        /// Fired when the progress of the complete installation process is changed.
        /// </summary>
        public static event EventHandler<ProgressEventArgs> ProgressEvent;

        /// <summary>
        /// Fired when the global status text if changed.
        /// </summary>
        public static event EventHandler<PackageEventArgs> UpdatePackageInfoEvent;

        /// <summary>
        /// Fired when the next installation package is scheduled.
        /// </summary>
        public static event EventHandler<PackageEventArgs> NextPackageScheduledEvent;
        #endregion Event

        #region Properties

        /// <summary>
        /// Gets global variables.
        /// </summary>
        /// <value>
        /// The global variables.
        /// </value>
        private static IGlobalVariables GlobalVariables
        {
            get { return BootstrapperLogic.Instance.GlobalVariables; }
        }

        /// <summary>
        /// Gets bootstrapper configuration.
        /// </summary>
        /// <value>
        /// The bootstrapper configuration.
        /// </value>
        private static IBootstrapperConfiguration BootstrapperConfiguration
        {
            get { return BootstrapperLogic.Instance.BootstrapperConfiguration; }
        }

        /// <summary>
        /// Gets the package currently being processed.
        /// </summary>
        /// <value>The package being processed.</value>
        public static IInstallerPackage PackageBeingProcessed
        {
            get { return packageBeingProcessed; }
        }
        #endregion Properties

        #region Methods

        /// <summary>
        /// Start installation monitoring and hosting.
        /// </summary>
        public static void StartInstallationMonitoring()
        {
            // start the timer
            timerProgress.Start();
            // The timer is started before the map is filled; ticks that arrive meanwhile return
            // early because no package is being processed yet or its map entry is zero.
            FillProgressBarMap();
        }

        /// <summary>
        /// Stop installation monitoring and hosting.
        /// </summary>
        public static void StopInstallationMonitoring()
        {
            // stop the timer
            timerProgress.Stop();
        }

        /// <summary>
        /// Reset the current running package to its intial state.
        /// </summary>
        /// <param name="package">The current running package which needs to be reset.</param>
        public static void ResetProcessedPackage(IInstallerPackage package)
        {
            // Check for the current package making sure that same package needs to be reset. End the current package if it's already installed or initial progress bar doesn't contain the package.
            if (packageBeingProcessed != package || package.IsInstalled || !initialProgressBarMap.ContainsKey(package) || !progressBarMap.ContainsKey(package))
            {
                // Only the package currently being processed, not yet installed and present in
                // both maps, is rolled back; any other call leaves the bar untouched.
                return;
            }

            // initialProgressBarMap gives complete package progress length and progressBarMap gives the progress count still left.
            int initialProgressMapLength = initialProgressBarMap[package];
            int currentProgressMapLength = progressBarMap[package];

            // Units already ticked for this package: with an initial length of 200 and 150 left,
            // 50 units were consumed.
            int restOfProgressBarMapLength = initialProgressMapLength - currentProgressMapLength;

            // Removing only the consumed units returns the bar to where it stood when this package
            // began.
            barProgress = barProgress - restOfProgressBarMapLength;

            // update the progress bar
            if (ProgressEvent != null)
            {
                ProgressEvent(null, new ProgressEventArgs(barProgress));
            }

            // Set the length to zero.
            progressBarMap[package] = 0;
            // Clearing the current package stops the timer from ticking further against it.
            packageBeingProcessed = null;
        }

        /// <summary>
        /// Updates the information of the package which was being processed till now.
        /// </summary>
        /// <param name="package">The package that was being processed till now.</param>
        public static void UpdatePackageInfo(IInstallerPackage package)
        {
            // Update the progress bar, if its not called already and the same package
            if (package != null && package != packageBeingProcessed && progressBarMap.ContainsKey(package))
            {
                // if we are in rollback update the progress bar in opposite direction
                if (GlobalVariables.RollBack)
                {
                    // subtract, if the package is being processed in roll back mode
                    barProgress = barProgress - progressBarMap[package];
                }
                else
                {
                    // add, if the package is being processed in normal mode
                    barProgress = barProgress + progressBarMap[package];
                }

                // The remaining units are added or subtracted in one step, so a package finishing
                // early still advances the bar by its full share.
                if (ProgressEvent != null)
                {
                    ProgressEvent(null, new ProgressEventArgs(barProgress));
                }
                
                // Zeroing the entry makes a repeated call for the same package add nothing.
                progressBarMap[package] = 0;
            }

            // This event is raised even when the bar was not moved, including for a null package.
            if (UpdatePackageInfoEvent != null)
            {
                UpdatePackageInfoEvent(null, new PackageEventArgs(package));
            }
        }

        /// <summary>
        /// Schedules the next installation package and updates the package which was beings processed upto now.
        /// </summary>
        /// <param name="package">The package that will be processed next.</param>
        public static void ScheduleNextPackage(IInstallerPackage package)
        {
            // update the progress bar
            // only if package is different and not same
            if (package != null
                && packageBeingProcessed != null
                && package != packageBeingProcessed
                && progressBarMap.ContainsKey(packageBeingProcessed))
            {
                // if we are in rollback update the progress bar in opposite direction
                if (GlobalVariables.RollBack)
                {
                    // subtract, if the package is being processed in roll back mode
                    barProgress = barProgress - progressBarMap[packageBeingProcessed];
                }
                else
                {
                    // add, if the package is being processed in normal mode
                    barProgress = barProgress + progressBarMap[packageBeingProcessed];
                }

                // The previous package's remaining units are applied before the new package takes
                // over, so its share is never lost when it finishes faster than the timer.
                if (ProgressEvent != null)
                {
                    ProgressEvent(null, new ProgressEventArgs(barProgress));
                }

                progressBarMap[packageBeingProcessed] = 0;
            }

            // A null package is accepted and stops the timer-driven progress until another package
            // is scheduled.
            packageBeingProcessed = package;

            // update the status text
            if (NextPackageScheduledEvent != null)
            {
                NextPackageScheduledEvent(null, new PackageEventArgs(package));
            }
        }

        /// <summary>
        /// Fills the progress bar map.
        /// </summary>
        /// <exception cref="System.Exception">
        /// Progress bar map will be filled with the default value in case of any error.
        /// </exception>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Im error case it will be set a default value")]
        private static void FillProgressBarMap()
        {
            // A package whose size cannot be read weighs as much as 1000 size units, which dwarfs
            // packages measured in MB.
            const int DefaultValueForPackageSize = BarProgressMaximum;
            int overallPackageSize = 0;
            foreach (IInstallerPackage package in BootstrapperConfiguration.Packages)
            {
                try
                {
                    // Non-relevant packages get no steps and therefore no entry in progressBarMap,
                    // so later updates for them are ignored.
                    ERelevance packageProgressRelevance = IsPackageProgressRelevant(GlobalVariables, package);
                    if (ERelevance.NotRelevant == packageProgressRelevance)
                    {
                        continue;
                    }

                    // Shall be installed or uninstalled?
                    var shallPackageBeOperated = (GlobalVariables.OperationMode == EOperationMode.Install)
                        ? Installer.ShallPackageBeInstalled(package)
                        : Installer.ShallPackageBeUninstalled(package);

                    // Repair overrides the install/uninstall decision made just above.
                    if ((EOperationMode.Maintenance == GlobalVariables.OperationMode) && EMaintenanceModeAction.Repair == GlobalVariables.MaintenanceModeAction)
                    {
                        // During repair only packages with a repair command are taken into account for the progress bar.
                        shallPackageBeOperated = !string.IsNullOrEmpty(package.RepairCommand);
                    }

                    if (!shallPackageBeOperated)
                    {
                        continue;
                    }

                    int dataLength = CalculateDataLength(package);

                    if (!progressBarSteps.ContainsKey(package))
                    {
                        progressBarSteps.Add(package, dataLength);
                    }
                    else
                    {
                        progressBarSteps[package] = dataLength;
                    }

                    // Only successfully measured packages count toward the total used to scale the
                    // steps.
                    overallPackageSize += dataLength;
                }
                catch (Exception e)
                {
                    LogWriter.WriteLogDebug("Exception in FillProgressBarMap", e);

                    // Add throws if the package already has steps from an earlier fill; that
                    // exception would escape this method, because it is raised inside the catch
                    // block.
                    progressBarSteps.Add(package, DefaultValueForPackageSize);
                }
            }

            // Steps of all packages are scaled together, so each package's share depends on the
            // whole set.
            FillProgressBarMapValue(overallPackageSize);
        }

        private static void FillProgressBarMapValue(int completeLength)
        {
            if (completeLength == 0)
            {
                // Guards against division by zero when no package contributed any size.
                completeLength = 1;
            }

            // Calculation factor maps a package size to a length in percentage of the progress bar
            const double BarProgressLength = BarProgressMaximum - BarProgressMinimum;
            // Example: packages of 30 and 60 MB give a factor of 990 / 90 = 11, so the shares are
            // 330 and 660 units.
            var calculationFactor = BarProgressLength / completeLength;

            foreach (var progressBarStep in progressBarSteps)
            {
                // Calculate the progress bar length for the current package; convert the result to integer for consistency
                var progressBarMapValue = (int)(progressBarStep.Value * calculationFactor);

                if (!progressBarMap.ContainsKey(progressBarStep.Key))
                {
                    progressBarMap.Add(progressBarStep.Key, progressBarMapValue);
                }
                else
                {
                    progressBarMap[progressBarStep.Key] = progressBarMapValue;
                }

                if (!initialProgressBarMap.ContainsKey(progressBarStep.Key))
                {
                    // The initial map keeps the full share so a reset or rollback can measure and
                    // restore progress.
                    initialProgressBarMap.Add(progressBarStep.Key, progressBarMapValue);
                }
                else
                {
                    initialProgressBarMap[progressBarStep.Key] = progressBarMapValue;
                }
            }
        }

        /// <summary>
        /// Resets maps which manage operation and rollback for installation packages .
        /// </summary>
        public static void ResetForRollbackSequence()
        {
            // Restores every package's full share so the rollback can walk the bar back down by
            // the same amounts.
            foreach (KeyValuePair<IInstallerPackage, int> packageProgress in initialProgressBarMap)
            {
                // If the progress map doesn't contain current package so add it.
                if (!progressBarMap.ContainsKey(packageProgress.Key))
                {
                    progressBarMap.Add(packageProgress.Key, packageProgress.Value);
                }
                else
                {
                    progressBarMap[packageProgress.Key] = packageProgress.Value;
                }
            }
        }

        /// <summary>
        /// Determines whether a specific package is relevant for the progress and whether it must be hosted.
        /// </summary>
        /// <param name="globalVars">The global variables.</param>
        /// <param name="package">The package which will be checked.</param>
        /// <returns>Returns whether a package is relevant for the progress and whether it must be hosted.</returns>
        private static ERelevance IsPackageProgressRelevant(IGlobalVariables globalVars, IInstallerPackage package)
        {
            // Modes other than Installation and Uninstallation fall through and count every
            // package as relevant and displayed.
            if (globalVars.OperationMode == EOperationMode.Install)
            {
                // if package is not selected or already available, its not relevant at all.
                if ((ESelectionState.NotSelected == package.UserSelection) || package.AvailabilityTest)
                {
                    return ERelevance.NotRelevant;
                }

                // if package is not visible so donot hosted it but relevant for progress.
                if (!package.Visible)
                {
                    return ERelevance.ProcessInvisible;
                }
            }

            if (EOperationMode.Uninstall == globalVars.OperationMode)
            {
                // if package is the setup package, doesn't have an uninstallation command or is not available then it is not relevant at all.
                if (package == BootstrapperLogic.Instance.GetSetupPackage() || string.IsNullOrEmpty(package.UninstallationCommand) || !package.AvailabilityTest)
                {
                    return ERelevance.NotRelevant;
                }

                // if package is not visible so donot hosted it but relevant for progress.
                if (!package.Visible)
                {
                    return ERelevance.ProcessInvisible;
                }
            }

            // in all other case, its hostable and relevant.
            return ERelevance.ProcessAndDisplay;
        }

        /// <summary>
        /// Handles the Tick event of the timerProgress control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Should not throw any exception")]
        private static void TimerProgress_Tick(object sender, EventArgs e)
        {
            // Exceptions must not escape a timer callback, so every failure is logged and the tick
            // is dropped.
            try
            {
                // check whether the process is still running
                if (packageBeingProcessed == null)
                {
                    return;
                }

                // check whether the current number of progress is not "0"
                if ((progressBarMap.ContainsKey(packageBeingProcessed)
                     ? progressBarMap[packageBeingProcessed]
                     : 0) == 0)
                {
                    // Once a package has used up its share, further ticks leave the bar still
                    // until the next package is scheduled.
                    return;
                }

                // subtract the current value from progress bar map
                progressBarMap[packageBeingProcessed]--;

                // if the progress is not at 100% hit: increase the progress add it to the current count
                if (barProgress <= BarProgressMaximum)
                {
                    // During rollback the bar moves backward, the same direction as the bulk
                    // subtraction in the update methods.
                    if (GlobalVariables.RollBack)
                    {
                        barProgress--;
                    }
                    else
                    {
                        barProgress++;
                    }

                    // check whether the bar is already in roll back mode and roll back is done and we are in minimum
                    if (GlobalVariables.RollBack && barProgress < BarProgressMinimum)
                    {
                        // Rollback never drops the bar below the starting minimum.
                        barProgress = BarProgressMinimum;
                    }
                }
                else
                {
                    // Overshoot from bulk additions is clamped back to the maximum.
                    barProgress = BarProgressMaximum;
                }

                // update the progress bar
                if (ProgressEvent != null)
                {
                    ProgressEvent(null, new ProgressEventArgs(barProgress));
                }

                // The value is read again after the decrement, so the trace shows the units still
                // left.
                Trace.WriteLine(string.Format(CultureInfo.CurrentCulture, "Progress:\t\t{0}/{1}\t\tPackage: {2}\t\t\t{3}", barProgress, BarProgressMaximum, packageBeingProcessed.DisplayName, progressBarMap[packageBeingProcessed]));
            }
            catch (Exception ex)
            {
                LogWriter.WriteLogError("TimerProgress_Tick caused an exception", ex);
            }
        }

        /// <summary>
        /// This function Calculates the data length of the given installer package.
        /// </summary>
        /// <param name="package">The installer package.</param>
        /// <returns>Data length of the installation package files.</returns>
        private static int CalculateDataLength(IInstallerPackage package)
        {
            // Outside installation no size can be measured, so every package gets the same weight
            // and the bar is split evenly.
            if (package == null || GlobalVariables.OperationMode != EOperationMode.Install)
            {
                return BarProgressMaximum;
            }

            // Every package gets at least this much, so a package with an empty folder still gets
            // a nonzero share.
            long length = 100 * 1000; // adding 100KB for reserved space which would be required for log files, counter entries, registry entries etc.
            var packageFolder = System.IO.Path.Combine(GlobalVariables.PackagesFolder, package.SubFolderName);

            if (System.IO.Directory.Exists(packageFolder))
            {
                // Fetch length of all files in the package folder.
                foreach (var fileName in System.IO.Directory.GetFiles(packageFolder))
                {
                    var fileInfo = new System.IO.FileInfo(fileName);
                    length += fileInfo.Length;
                }

                // Convert data length to MB
                var progressLength = (int)(length / 1000000);

                if (progressLength == 0)
                {
                    // Packages under 1 MB still get one unit so they are not invisible on the bar.
                    return 1;
                }

                return progressLength;
            }

            // A missing folder gets the same 1000 weight as a failed measurement.
            return BarProgressMaximum;
        }

        #endregion Methods

        /// <summary>
        /// Specifies whether a process or package is relevant for the progress and whether it must be hosted
        /// </summary>
        [Serializable]
        private enum ERelevance : int
        {
            /// <summary>
            /// The process or package is not relevant for the progress and will not be hosted.
            /// </summary>
            NotRelevant = 0,

            /// <summary>
            /// The process is deployed and relevant for the progress but must not be hosted.
            /// </summary>
            ProcessInvisible = 1,

            /// <summary>
            /// The process is deployed, relevant for the progress and must be hosted.
            /// </summary>
            ProcessAndDisplay = 2
        }
    }
}
