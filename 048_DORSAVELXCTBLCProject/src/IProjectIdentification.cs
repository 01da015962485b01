namespace DORSAVEL.XCT.BLC.Project
{
    using FunctionLibrary;

    /// <summary>
    /// This interface contains the actual project identification string and provides interactions with it like setting a new one.
    /// </summary>
    public interface IProjectIdentification : IModifiable
    {
        /// <summary>
        /// Read Valid and ErrorText after setting this value to learn whether the string was
        /// accepted.
        /// </summary>
        string IdentificationString { get; set; }

        /// <summary>
        /// Value indicating whether this instance contains valid Identification String.
        /// </summary>
        bool Valid { get; }

        /// <summary>
        /// Error Text when identification string is invalid.
        /// </summary>
        string ErrorText { get; }

        /// <summary>
        /// Gets the ProjectData object owing the identification.
        /// </summary>
        IProjectData ProjectData { get; }

        /// <summary>
        /// Set the default identification string.
        /// </summary>
        void SetDefault();
        
        /// <summary>
        /// Project Plausibility Check.
        /// </summary>
        void PlausibilityCheck();

        /// <summary>
        /// Gets the data from onhand information.
        /// </summary>
        /// <param name="ohiData">Onhand device information.</param>
        void ExtractData(ETK_XETK_DATA ohiData);

        /// <summary>
        /// Initialise the identification string.
        /// </summary>
        /// <param name="ohiData">Onhand device information.</param>
        void Populate(ETK_XETK_DATA ohiData);
    }
}
