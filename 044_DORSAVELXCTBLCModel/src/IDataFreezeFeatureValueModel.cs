namespace DORSAVEL.XCT.BLC.Model
{
    /// <summary>
    /// This interface represents the model with data from blc for a value available
    /// to a data freeze feature model.
    /// </summary>
    public interface IDataFreezeFeatureValueModel
    {
        /// <summary>
        /// Stored value. DisplayId is what is shown.
        /// </summary>
        string Value { get; }

        string DisplayId { get; }
    }
}
