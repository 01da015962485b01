/*
 * Declares the XCP logger settings: protocol, transport layer, start condition and configuration
 * mode enums. IXcpLogger adds an enable flag, a multicast address and port kept as strings, a
 * debug log value, and Populate and ExtractData over ETK_XETK_DATA.
 */
namespace DORSAVEL.XCT.BLC.Project
{
    using DORSAVEL.XCT.BLC.Model;

    public enum XcpLoggerProtocol
    {
        /// <summary>
        /// As the only member, XCP is 0 and so also default(XcpLoggerProtocol). The same holds for
        /// UDPMulticast and OnLinkAvailable.
        /// </summary>
        XCP,
    }

    public enum XcpLoggerTransportLayer
    {
        UDPMulticast,
    }

    public enum XcpLoggerStartCondition
    {
        OnLinkAvailable,
    }

    public enum XCPLoggerConfigMode
    {
        /// <summary>
        /// Persistent is 0, so it is the default configuration mode, and Standard is 1.
        /// </summary>
        Persistent,
        Standard,
    }

    public interface IXcpLogger : IModifiable
    {
        bool Enabled { get; set; }

        XcpLoggerProtocol Protocol { get; set; }

        XcpLoggerTransportLayer TransportLayer { get; set; }

        string MulticastAddress { get; set; }

        /// <summary>
        /// The port is a string, so the type alone does not rule out non-numeric text.
        /// </summary>
        string MulticastPort { get; set; }

        XcpLoggerStartCondition StartCondition { get; set; }

        ulong DebugLog { get; set; }

        XCPLoggerConfigMode ConfigMode { get; set; }

        void ExtractData(ETK_XETK_DATA dataModel);

        void Populate(ETK_XETK_DATA dataModel);
    }
}
