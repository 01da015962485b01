namespace Dorsavel.HWConfiguration.Framework
{
    /// <summary>
    /// Kept apart from IMeasureCapabilities. Each ASAP2 source has its own modified flag, so one
    /// can change without the other.
    /// </summary>
    public interface IOutputCapabilities
    {
        /// <summary>
        /// Returns the A2L file part of the underlying HW<br/>
        /// Constant input supported, no input unit please
        /// </summary>
        /// <returns>A2L output string</returns>
        string GetOutputASAP2();

        /// <summary>
        /// Wether ASAP2 output has been modified.
        /// </summary>
        bool OutputASAP2Modified
        {
            get;
            set;
        }
    }
}
