namespace DORSAVEL.XCT.BLC.Project
{
    /// <summary>
    /// A hardware trigger of the configuration (the dynamic one has ID 0).
    /// </summary>
    public interface IHardwareTrigger : ITrigger
    {
    }
}
