namespace DORSAVEL.XCT.BLW.Project
{
    using System.Collections.Generic;
    using Solrolin.Framework.Core.Commands;
    using DORSAVEL.XCT.BLC.Project;

    /// <summary>
    /// Opens a project file (SAF XCT.BLW.OpenProjectCmd); the path comes through IFilePathAssignment.
    /// </summary>
    public interface IOpenProjectCmd : ICommand, IFilePathAssignment
    {
        bool UseHardwareFeatures { set; }

        /// <summary>
        /// Whether the project configuration extension stored in the file is applied on open.
        /// </summary>
        bool ApplyProjectExtension { set; }

        /// <summary>
        /// The ETK/XETK reference ids of the devices to load; null or empty loads every device.
        /// </summary>
        List<ulong> SelectedRefIds { set; }

        /// <summary>
        /// The opened project, null when nothing was opened.
        /// </summary>
        IProject Project { get; }
    }

    /// <summary>
    /// Imports an A2L file into a new project file (SAF XCT.BLW.ImportA2lFileCmd); the A2L path comes through
    /// IFilePathAssignment.
    /// </summary>
    public interface IImportA2LFileCmd : ICommand, IFilePathAssignment
    {
        string ProjectFilePath { get; }

        List<ConfigurationDescriptor> Descriptors { get; }
    }

    /// <summary>
    /// Imports the XCP part of an A2L file into a project (SAF XCT.BLW.ImportXcpA2lFileCmd).
    /// </summary>
    public interface IImportXcpA2lFileCmd : ICommand
    {
        void SetContext(IProject project, string a2lFilePath);
    }

    /// <summary>
    /// Converts a project to fixed calibration handles and DISTAB (SAF XCT.BLW.ConvertToFixedProjectCmd).
    /// </summary>
    public interface IConvertToFixedProjectCmd : ICommand, IProjectAssignment
    {
        bool ForceFixedDistab17 { get; set; }
    }

    /// <summary>
    /// Applies a project configuration file to a project (SAF XCT.BLW.ApplyProjectConfigFileCmd).
    /// </summary>
    public interface IApplyProjectConfigFileCmd : ICommand
    {
        IProject Project { get; set; }

        string ProjectConfigFilePath { get; set; }
    }

    /// <summary>
    /// Downloads a configuration to a device (SAF XCT.BLW.DownloadConfigurationToCmd).
    /// </summary>
    public interface IDownloadConfigurationCmd : ICommand, IConfigAssignment, IDeviceAssignment
    {
        bool DownloadPhysicalConfiguration { set; }
    }
}
