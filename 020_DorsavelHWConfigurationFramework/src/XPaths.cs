/*
 * Holds the XPath strings the hardware item base uses to read and write base data model fields,
 * with one class per model version. The paths common to both versions are identical, so the loaded
 * version can be read through either class before conversion.
 */
using System;

namespace Dorsavel.HWConfiguration.Framework
{
    #region Version 1.1 --------------------------------------------------------------------------

    /// <summary>
    /// XPath of HWItemBase BDM Version 1.1
    /// </summary>
    public static class XPathHwItemBase_1_1
    {
        public static string BaseDataModelVersion = "//BaseDataModel/OhiDataModelVersion";
        public static string Name = "//BaseDataModel/Name";
        public static string ItemIdentifier = "//BaseDataModel/ItemIdentifier"; // latest entry of FormerItemIdentifiers
        /// <summary>
        /// An index is appended before use. For example, FormerItemIdentifier0 holds the most
        /// recently replaced identifier, and the history runs up to index 9.
        /// </summary>
        public static string FormerItemIdentifier = "//BaseDataModel/FormerItemIdentifier"; // latest entry: . 0
        /// <summary>
        /// HwItemInstanceId appears only in the 1.1 paths.
        /// </summary>
        public static string InstanceId = "//BaseDataModel/HwItemInstanceId";
    }
    #endregion --------------------------------------------------------------------------


    #region Version 1.0 --------------------------------------------------------------------------

    /// <summary>
    /// XPath of HWItemBase BDM Version 1.0
    /// </summary>
    public static class XPathHwItemBase_1_0
    {
        public static string BaseDataModelVersion = "//BaseDataModel/OhiDataModelVersion";
        public static string Name = "//BaseDataModel/Name";
        public static string ItemIdentifier = "//BaseDataModel/ItemIdentifier"; // latest entry of FormerItemIdentifiers
        public static string FormerItemIdentifier = "//BaseDataModel/FormerItemIdentifier"; // latest entry: . 0
    }
    #endregion --------------------------------------------------------------------------
}
