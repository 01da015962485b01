/*
 * Declares project-wide settings. It has AML version strings for ETK/XETK and XCP, an XCP port, IP
 * address, subnet mask and TCP/UDP transport layer instance names, and an event raised when the
 * data is populated.
 */
namespace DORSAVEL.XCT.BLC.Project
{
    public interface IGeneralProjectData : IModifiable
    {
        event GeneralProjectDelegate           GeneralProjectDataPopulated;

        string EtkXetkAmlVersion { get; set; }

        string XcpAmlVersion { get; set; }

        uint XcpPort { get; set; }
        string IPAddress { get; set; }
        string SubnetMask { get; set; }
        string TcpTransportLayerInstance { get; set; }
        string UdpTransportLayerInstance { get; set; }

        /// <summary>
        /// Separate initializers sit beside the settable version properties.
        /// </summary>
        void InitializeEtkXetkAmlVersion(string version);
        void InitializeXcpAmlVersion(string version);
    }
}
