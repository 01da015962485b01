/*
 * Converts the assigned project's calibration handles to a fixed calibration configuration and
 * rebuilds the automatic calibration configuration from them. When the distab configuration is
 * version 17, it also sets fixed usage and rebuilds the automatic distab configuration for all
 * project configurations. All changes sit between BeginModification and EndModification. If no
 * project is set, Run only logs an error.
 */
using System;
using DORSAVEL.XCT.ASC.Logging;
using DORSAVEL.XCT.BLC.Project;
using FunctionLibrary.SAFWrapping;
using Solrolin.Framework.Core.Commands;

namespace DORSAVEL.XCT.BLW.Project
{
    class ConvertToFixedProjectCmd : IConvertToFixedProjectCmd, ICommand, IProjectAssignment
    {
        public IProject Project { get; set; }

        /// <summary>
        /// Read only when the distab version is 17, where it becomes ForceFixedUsage.
        /// </summary>
        public bool ForceFixedDistab17 { get; set; }

        public void Run()
        {
            if (Project == null)
            {
                ServiceProxy.Logging.AddEntry("Error while convertig project to fixed! The active project is not defined!", LoggingLevel.Error);
                return;
            }

            // The finally block ends this modification even if a later step throws.
            Project.ModificationController.BeginModification();
            try
            {
                var applicator =
                SAFWrapperProvider.New<IProjectConfigurationApplicator>("XCT.BLC.ProjectConfigurationApplicator");
                var calibrationhandles = Project.ProjectData.CalibrationHandles;
                applicator.ConvertToFixedCalibrationConfiguration(calibrationhandles);
                applicator.CreateAutomaticCalibrationConfiguration(calibrationhandles, true);

                // For any other version the distab configuration is left unchanged.
                if (Project.ProjectData.DistabConfiguration.Version == 17)
                {
                    Project.ProjectData.DistabConfiguration.FixedUsage = true;
                    Project.ProjectData.DistabConfiguration.ForceFixedUsage = ForceFixedDistab17;
                    var configList = Project.Configurations;
                    applicator.CreateAutomaticDistabConfiguration(configList, true);
                }
            }
            finally
            {
                Project.ModificationController.EndModification();
            }
        }
    }
}
