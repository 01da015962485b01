namespace DORSAVEL.XCT.BLC.Model
{
    /// <summary>
    /// This interface represents the model with data from blc for the data freeze wizard.
    /// </summary>
    public interface IDataFreezeModel
    {
        /// <summary>
        /// The features offered by the data freeze wizard.
        /// </summary>
        IDataFreezeFeatureModel[] Features { get; }
    }
}
