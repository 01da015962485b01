/*
 * OMD page switch method: availability, supported CIDs and supported versions.
 */
namespace DORSAVEL.XCT.BLC.Model
{
    public interface IPsmOmd
    {
        bool IsAvailable { get; }
        uint[] SupportedCIDs { get; }
        uint[] SupportedVersions { get; }
    }
}
