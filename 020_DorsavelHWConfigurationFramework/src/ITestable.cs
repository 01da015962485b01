using System;

namespace Dorsavel.HWConfiguration.Framework
{
    /// <summary>
    /// Indicate IHWItem implementation (and so the DLL) supports testability and unit test based
    /// configuration. <br/>Use CreateInstanceTestformatter method to create a IHWItem instance for
    /// which the initfor methods can be used to define input data.  
    /// </summary>
    [Obsolete("DO NOT USE - CONTACT OHI CONFIG FRAMEWORK RESPONSIBLE")]
    public interface ITestable
    {
        /// <summary>
        /// The type is marked Obsolete with a do-not-use message, so new hardware items should not
        /// implement it.
        /// </summary>
        void SetTestDataSourceDirectory(String path);
    }
}
