namespace DORSAVEL.XCT.BLC.Model
{
    /// <summary>
    /// XETK monitoring setup: where the configuration is uploaded from, and the monitoring
    /// variables.
    /// </summary>
    public interface IXetkMonitoringHandling
    {
        /// <summary>
        /// The information provided is managed by ASCETK.<br/>
        /// If the information is not provided, the functionality related to the XetkMonitoringHandling 
        /// (upload of monitoring configuration at start) is not implemented.
        /// This does not affect the XETK configure function (program configuration).<br/>
        /// If the information is provided by an external A2L file, this A2L file holds the mentioned technical details.<br/>
        /// If the information is not provided, the information has to be updated to ASCETK when the actual device 
        /// is available after reconfiguration or processor change.
        /// </summary>
        bool IsSupportedByDevice { get; }

        /// <summary>
        /// The address space from which the monitoring variable configuration should be uploaded later in the project process.<br/>
        /// Address space 8 ... 255.
        /// </summary>
        uint UploadConfigAddressSpace { get; }

        /// <summary>
        /// The memory page from which the monitoring variable configuration should be uploaded later in the project process.<br/>
        /// Memory Page 0 ... 255.
        /// </summary>
        uint UploadConfigMemoryPage { get; }

        /// <summary>
        /// The address in the ECU memory from which the monitoring variable configuration should be uploaded later in the project process.<br/>
        /// Address 0 ... 4294967295.
        /// </summary>
        uint UploadConfigAddress { get; }

        /// <summary>
        /// The size of the data that should be uploaded later in the project process.<br/>
        /// Size 0 ... 4294967295.
        /// </summary>
        uint UploadConfigSize { get; }

        /// <summary>
        /// True if the display transformation is applied to the monitoring variables.
        /// </summary>
        bool ApplyDisplayTransformation { get; }

        /// <summary>
        /// Returns a list of IXetkMonitoringVariable objects which contain the mapping between the DataFlashFileContent and the variable.
        /// </summary>
        IXetkMonitoringVariable[] XetkMonitoringVariables { get; }

        /// <summary>
        /// Read name of A2L file content to be written.
        /// </summary>
        string IncludeFileName();

        /// <summary>
        /// True when the monitoring variables are exported to the A2L file.
        /// </summary>
        bool A2LExport { get; }
    }
}
