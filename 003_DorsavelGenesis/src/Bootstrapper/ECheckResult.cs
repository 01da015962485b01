namespace DORSAVEL.GENESIS.Bootstrapper
{
    using System;

    /// <summary>
    /// This enum identifies the check result
    /// </summary>
    [Serializable]
    public enum ECheckResult
    {
        /// <summary>
        /// success
        /// </summary>
        Success,

        /// <summary>
        /// error
        /// </summary>
        Error,

        /// <summary>
        /// Check is not applicable
        /// </summary>
        NotExecutable,

        /// <summary>
        /// Not yet executed.
        /// </summary>
        NotYetExecuted,

        Succeeded = Success,

        True = Success
    }
}
