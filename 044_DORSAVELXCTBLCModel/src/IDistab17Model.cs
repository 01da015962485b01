namespace DORSAVEL.XCT.BLC.Model
{
    /// <summary>
    /// Limits for DISTAB17.
    /// </summary>
    public interface IDistab17Model
    {
        uint MaxChannelNumber { get; }
    }
}
