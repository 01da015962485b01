namespace Dorsavel.HWConfiguration.Framework
{
    /// <summary>
    /// General interface for a host connection DLL that needs the bus
    /// description file content
    /// </summary>
    [System.Obsolete("Use new interface IProjectConsumer instead")]
    public interface IBusDescriptionConsumer : IBusResourceConsumer
    {
        /// <summary>
        /// Initializes the host connection object from the given bus
        /// description file.
        /// </summary>
        /// <param name="busDescriptionFileName"></param>
        bool InitializeFromBusDescription(
            string busDescriptionFileName);

        /// <summary>
        /// Checks consistency of the bus description file and ASAP2 file, i.e.
        /// whether the signals referenced in the bus description file can be 
        /// found in the ASAP2 file. The return string 
        /// contains an ErrorResult code as string and a localized message (if
        /// the ErrorResult code is not Success, separated by whitespace.
        /// </summary>
        /// <param name="busDescriptionFileName"></param>
        /// <returns></returns>
        string CheckBusDescriptionUsability(string busDescriptionFileName);

        /// <summary>
        /// Returns nothing, so a bad name cannot be reported here. CheckBusDescriptionUsability is
        /// the call that returns an ErrorResult code.
        /// </summary>
        void SetBusDescriptionFileName(
            string busDescriptionFileName);
    }
}
