using DORSAVEL.XCT.APIObjects;
using System;
using System.Collections.Generic;
using Action = System.Action;

namespace DORSAVEL.XCT
{
    /// <summary>
    /// The result of a long running action.
    /// </summary>
    public enum LongRunningActionResult
    {
        /// <summary>
        /// The user aborted the long running action by clicking the 'stop' button.
        /// </summary>
        Terminated,
        /// <summary>
        /// A timeout occured before the long running action completed.
        /// </summary>
        Timeout
    }

    /// <summary>
    /// Entry point that scripts use for project loading, hardware search and device operations.
    /// </summary>
    public interface XCTAutomationAPI
    {
        bool CompareConfigurations(APIConfiguration configuration, APIDevice device);

        /// <summary>
        /// Kept for older scripts; new code should call APIDevice.ControlEcuReset instead.
        /// </summary>
        [Obsolete("ControlECUReset is deprecated. Use the method from the APIDevice class instead.")]
        void ControlEcuReset(APIDevice device, bool reset);

        void DownloadToDevice(APIConfiguration configuration, APIDevice device);

        /// <summary>
        /// Kept for older scripts; APIDevice.SetAlias also writes the alias to the hardware.
        /// </summary>
        [Obsolete("SetAlias is deprecated. Use the method from the APIDevice class instead.")]
        void SetAlias(APIDevice device, string alias);

        /// <summary>
        /// Loads an XCT project file
        /// </summary>
        /// <param name="filepath">The file path of the XCT project file</param>
        APIProject LoadProject(string filepath);

        /// <summary>
        /// Loads an a2l file in a new XCT project
        /// </summary>
        /// <param name="a2lFilePath">The file path of the A2L file</param>
        APIProject LoadA2LFileAndProjectConfigFile(string a2lFilePath, string projectConfigFilePath, IList<int> deviceIds = null);

        /// <summary>
        /// Searches for available hardware
        /// </summary>
        /// <returns>A list of found devices</returns>
        List<APIDevice> SearchForHardware();

        /// <summary>
        /// Version string of the automation API as reported to scripts.
        /// </summary>
        string Version { get; }
    }
}
