namespace DORSAVEL.XCT.BLC.Model
{
    /// <summary>
    /// This interface represents the model with data from blc for a feature
    /// which may be selected in the data freeze wizard.
    /// </summary>
    public interface IDataFreezeFeatureModel
    {
        /// <summary>
        /// Key that identifies the feature.
        /// </summary>
        string Key { get; }

        /// <summary>
        /// Decides which kind of value the feature holds.
        /// </summary>
        DataFreezeFeatureType FeatureType { get; }

        string DisplayId { get; }

        /// <summary>
        /// Optional features may be left out. Multiple allows several values.
        /// </summary>
        bool IsOptional { get; }

        bool IsMultiple { get; }

        /// <summary>
        /// Choices offered for this feature.
        /// </summary>
        IDataFreezeFeatureValueModel[] Values { get; }
    }
}
