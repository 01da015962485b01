namespace Dorsavel.HWConfiguration.Framework
{
    public interface IMeasureCapabilities
    {
        /// <summary>
        /// Separate from IOutputCapabilities.GetOutputASAP2, which has its own modified flag.
        /// </summary>
        string GetASAP2();

        /// <summary>
        /// Wether A2L file has been modified
        /// </summary>
        bool ASAP2FileModified
        {
            get;
            set;
        }
    }
}
