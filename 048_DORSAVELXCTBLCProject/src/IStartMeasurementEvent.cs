namespace DORSAVEL.XCT.BLC.Project
{
    /// <summary>
    /// A trigger identified by a 64-bit event number that also carries an error message.
    /// </summary>
    public interface IStartMeasurementEvent : ITrigger
    {
        ulong EventNumber { get; set; }
        string ErrorMessage { get; set; }
    }
}
