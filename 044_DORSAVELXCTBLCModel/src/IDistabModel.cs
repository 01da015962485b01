/*
 * Support flags for DISTAB13, 16 and 17, a flag for at least one of them, and DISTAB17 details.
 */
namespace DORSAVEL.XCT.BLC.Model
{
    public interface IDistabModel
    {
        bool Distab13Support { get; }
        bool Distab16Support { get; }
        bool Distab17Support { get; }
        bool AtLeastOneDistabSupported { get; }

        IDistab17Model DISTAB17 { get; }
    }
}
