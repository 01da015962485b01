namespace DORSAVEL.XCT.BLC.Model
{
    /// <summary>
    /// The project identification
    /// </summary>
    public interface IProjectIdentification
    {
        /// <summary>
        /// Is the project identification supported?
        /// </summary>
        bool Supported { get; }
    }
}
