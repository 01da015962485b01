namespace Dorsavel.HWConfiguration.Framework
{
    /// <summary>
    /// Codes are spaced in groups (10, 20-21, 30-31, 40, 53, 64), so a cast from an arbitrary
    /// integer can give an undefined value. Usability checks embed these codes in their return
    /// strings, so keep names and numbers stable.
    /// </summary>
    public enum ErrorResult
    {
        /// <summary>
        /// General success - no error
        /// </summary>
        Ok = 0,                             
        /// <summary>
        /// Error in opening file for read
        /// </summary>
        FileReadError = 10,                 
        /// <summary>
        /// Error in data format
        /// </summary>
        InvalidDataFormat = 20,
        /// <summary>
        /// Error in constellation of all projects and files
        /// </summary>
        InvalidProject = 21,
        /// <summary>
        /// Error in the signal file (e.g. unexpected) 
        /// </summary>
        DataCorrupt = 30,
        /// <summary>
        /// Version of data not as expected
        /// </summary>
        DataVersionMismatch = 31,
        /// <summary>
        /// StartConfiguration failed -> firmware can not be started
        /// </summary>
        FailureStartConfigModule = 40,
        /// <summary>
        /// OvApp does not support required Framework interface
        /// </summary>
        FrameworkInterfaceNotSupported = 53,
        /// <summary>
        /// Other error
        /// </summary>
        OtherError = 64,

        // The names the ETK device initializers use for these codes.
        Failed = OtherError,
        StaticError = OtherError,
        ERR_UNEXPECTED = OtherError,
        ERR_FILE_NOT_FOUND = FileReadError,
        ERR_CONFIG_INCONSISTENT = InvalidProject,
        SchemaInvalid = InvalidDataFormat,
        ItemInvalid = InvalidDataFormat,
        DataModelInconsistency = InvalidDataFormat,
        SectionNotFound = DataCorrupt
    }
}
