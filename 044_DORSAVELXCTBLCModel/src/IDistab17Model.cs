/*
 * DISTAB17 capabilities: support for multiple ECU areas, memory distribution in the device, and a
 * maximum channel number.
 */
namespace DORSAVEL.XCT.BLC.Model
{
    public interface IDistab17Model
    {
        bool IsMultipleEcuAreasSupported { get; }
        bool MemoryDistributionInDevice { get; }
        uint MaxChannelNumber { get; }
    }
}
