using System;
using System.Collections.Generic;

namespace Dorsavel.HWConfiguration.Framework
{
    /// <summary>
    /// Common naming data of an item. The summary on IniFileEntriesModified ties it to InstanceId
    /// and Name being modified.
    /// </summary>
    public interface IHWConfigCommon
    {
        /// <summary>
        /// Default InstanceId of HW item in Config editor
        /// e.g. e1;e2;.. or LIN1;LIN2;.. etc.
        /// </summary>
        String InstanceId
        {
            get;
            set;
        }

        /// <summary>
        /// Each naming property has its own settable modified flag, kept apart from
        /// IniFileEntriesModified.
        /// </summary>
        bool InstanceIdModified
        {
            get;
            set;
        }

        /// <summary>
        /// Either by default InstanceId or by setter
        /// Using name is not recommended in the first place...
        /// </summary>
        String Name
        {
            get;
            set;
        }

        bool NameModified
        {
            get;
            set;
        }

        /// <summary>
        /// Returns the entries as one string, while SetIniFileEntryDictionary takes them as
        /// key/value pairs.
        /// </summary>
        String GetIniFileEntries();

        /// <summary>
        /// Sets Ini file entry dictionary containing keys like "Name, InstanceId etc.
        /// </summary>
        void SetIniFileEntryDictionary(Dictionary<string, string> iniFileEntries);

        /// <summary>
        /// Wether InstanceId or Name have been modified
        /// </summary>
        bool IniFileEntriesModified
        {
            get;
            set;
        }

        /// <summary>
        /// Should be called by HW Package to update data
        /// e.g. default instance ID if name is set by user
        /// </summary>
        void PrepareOutput();

        /// <summary>
        /// If name of the instance has to be determined uniquely unify it by this INDEX
        /// E.g. If CAN1 and LIN1 is there and both duplicated in project file user has to adapt name
        /// E.g. Project file is imported and AS1 is added again
        /// FBK Slave by default must have a INDEX of 1 and this is indicated by HWD Editor
        /// </summary>
        uint InstanceIndex
        {
            // Unsigned, so the index is never negative.
            get;
            set;
        }        
    }
}
