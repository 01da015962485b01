namespace Dorsavel.HWConfiguration.Framework
{
    /// <summary>
    /// To be implemented by RC IHWItems, which register signals "belonging" to MCMEAS
    /// </summary>
    public interface IMeasureSupport
    {
        /// <summary>
        /// Returns signal group info
        /// </summary>
        string GetSignalGroupInfo();

        /// <summary>
        /// Wether signal group info  has been modified
        /// </summary>
        bool SignalGroupInfoModified
        {
            // A settable flag next to GetSignalGroupInfo, so a caller can reset it without
            // touching the content.
            get;
            set;
        }

    }
}
