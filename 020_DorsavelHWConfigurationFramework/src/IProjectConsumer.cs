using System;

namespace Dorsavel.HWConfiguration.Framework
{
    /// <summary>
    /// Config UI has to implement this interface if it wants to receive
    /// - DB5 file
    /// - XCP signal information
    /// </summary>
    public interface IProjectConsumer : IBusResourceConsumer
    {

        /// <summary>
        /// Takes both the project file name and the tool-generated file name, the same pair as
        /// SetProjectFileName.
        /// </summary>
        bool InitializeFromProject(String projectFileName, String toolGeneratedFileName);

        String CheckProjectUsability(String projectFileName);


        /// <summary>
        /// AN/mdf uses the filename for A2L model generation <br/>
        /// 
        /// Internal request to assign regarding project explicitely (reassign)<br/>
        /// <br/>
        /// </summary>
        void SetProjectFileName(String projectFileName, String toolGeneratedFileName);

        /// <summary>
        /// Wether the signal info file of HWD Editor should be written
        /// </summary>
        /// HWD Editor does not write the signal info file, MCMeasGUI only
        /// <returns>False, if file could not be stored, true file was written or nothing to write</returns>
        bool WriteSignalInfoFile(String signalInfoFileNameWithPath);

        /// <summary>
        /// Determines wether signal info is modified at all
        /// </summary>
        bool SignalInfoModified
        {
            // Settable, so a caller can reset it apart from WriteSignalInfoFile.
            get;set;
        }     

        /// <summary>
        /// Mandatory new optional host parameter to enable recreation of a config (HWD Editor)
        /// </summary>
        [OptionalHostConfiguration]
        [RelevantForUseCase("RecreateHWItemUseCase")]
        bool? ReassignProject
        {
            // Nullable, so null is distinct from an explicit true or false. The attributes mark it
            // as an optional host parameter tied to RecreateHWItemUseCase.
            get; set;
        }

    }
}
