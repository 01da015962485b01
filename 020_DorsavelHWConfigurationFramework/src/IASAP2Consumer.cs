namespace Dorsavel.HWConfiguration.Framework
{
    /// <summary>
    /// General interface for a host connection DLL that needs the ASAP2 file
    /// content
    /// </summary>
    [System.Obsolete("Use new interface IProjectConsumer instead")]
    public interface IASAP2Consumer : IBusResourceConsumer
    {
        /// <summary>
        /// Tells the framework APP to initialize everything from the ASAP2
        /// file
        /// </summary>
        /// <param name="asap2FileName"></param>
        void InitializeFromA2L(
            string asap2FileName);

        /// <summary>
        /// Checks consistency of the bus description file and ASAP2 file, i.e.
        /// whether the signals referenced in the bus description file can be 
        /// found in the ASAP2 file. The return string 
        /// contains an ErrorResult code as string and a localized message (if
        /// the ErrorResult code is not Success, separated by whitespace.
        /// </summary>
        /// <param name="asap2FileName"></param>
        /// <returns></returns>
        string CheckASAP2Usability(
            string asap2FileName);

        /// <summary>
        /// Takes only the file name and returns nothing. Loading from the file is what
        /// InitializeFromA2L is for.
        /// </summary>
        void SetA2LFileName(
            string asap2FileName);

        /// <summary>
        /// Writes the signalInfo file, if there is a need for one.
        /// (i.e. if some parameters are modified). Must also write
        /// filenames of signalInfo file into the ExternalSoftwareConfig.xml
        /// file!
        /// </summary>
        bool WriteSignalInfoFile(
            string signalInfoFileNameWithPath);
        /// <summary>
        /// Both getter and setter are part of the contract, so implementers must let the host set
        /// or clear this flag, not just report it.
        /// </summary>
        bool SignalInfoModified { get; set; }
    }
}
