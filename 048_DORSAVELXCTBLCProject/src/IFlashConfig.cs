/*
 * Declares the flash configuration: metadata items found by key, relative and absolute programming
 * file lists, availability, emptiness and validity flags. It can be imported or read from a
 * folder, create or release an empty configuration, be removed, and copy itself into a hardware
 * configuration. AfterFlashConfigChanged uses the standard EventHandler.
 */
using System;
using System.Collections.Generic;

namespace DORSAVEL.XCT.BLC.Project
{
    public interface IFlashConfig
    {
        event EventHandler AfterFlashConfigChanged;
       
        IList<IFlashMetaData> MetaData { get; }
        /// <summary>
        /// The same files are offered twice, as given and as absolute paths; GetFullFilename
        /// resolves a single name.
        /// </summary>
        string[] FlashProgrammingFiles { get; }
        string[] FlashProgrammingFilesAbsolute { get; }
        bool IsAvailable { get; }
        bool IsEmpty { get; }

        string SubFolderIdentifier { get; }
        string AbsoluteFlashProgrammingPath { get; }
        bool Valid { get; }

        void Initialize();
        void ImportFlashConfiguration(string folderPath);
        /// <summary>
        /// folderPath is optional, so callers may pass only the ignoreEmptyMetaData flag.
        /// </summary>
        void ReadFlashConfiguration(bool ignoreEmptyMetaData, string folderPath = "");
        string GetFullFilename(string filename);
        void RemoveFlashConfig();
        /// <summary>
        /// Creating and releasing an empty configuration are separate calls.
        /// </summary>
        void CreateEmptyFlashConfig();
        void ReleaseEmptyFlashConfig();
        /// <summary>
        /// Targets an IConfiguration rather than a device.
        /// </summary>
        void CopyToHardwareConfiguration(IConfiguration configuration);
        /// <summary>
        /// ContainsMetaData and GetMetaDataItem both look up by the string Key of IFlashMetaData.
        /// </summary>
        bool ContainsMetaData(string key);
        IFlashMetaData GetMetaDataItem(string key);
        void CheckPlausibility();
    }
}
