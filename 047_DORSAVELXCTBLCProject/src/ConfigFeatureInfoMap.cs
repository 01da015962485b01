/*
 * Builds a map from configuration parameter name to its value and a hide flag for one device,
 * picked by device type and index from the ETK/XETK data. The switch chooses which device list to
 * index, and any type not listed falls back to the XETKS list. Only XETKM and FETKM devices can
 * mark entries hidden, and then only pairs whose LOGICAL flag is true. A device without config
 * pairs gives an empty map.
 */
using DORSAVEL.XCT.HAC.Project;
using System.Collections.Generic;

namespace DORSAVEL.XCT.BLC.Project
{
    /// <summary>
    /// provides information for a config feature.
    /// </summary>
    public static class ConfigFeatureInfoMap
    {
        /// <summary>
        /// returns dictionary with key: configuration feature key, value: information value
        /// </summary>
        /// <param name="ohiData"></param>
        /// <param name="index"></param>
        /// <returns></returns>
        public static Dictionary<string, (string value, bool hide)>
           GetFeatureInfo(ETK_XETK_DATA ohiData, EDeviceType deviceType, int index)
        {
            Dictionary<string, (string value, bool hide)> configInfoDict = new Dictionary<string, (string value, bool hide)>();
            // Declared dynamic because each device list holds a different element type, so
            // XETK_CONFIG_PAIRS and the pair members are bound at run time rather than checked by
            // the compiler.
            dynamic deviceData;
            bool hideFeaturesWithKeySubstring = false;

            switch (deviceType)
            {
                case EDeviceType.ETK:
                    deviceData = ohiData.ETK_XETK_DEVICES.ETKS[index];
                    break;
                case EDeviceType.XETK:
                    deviceData = ohiData.ETK_XETK_DEVICES.XETKS[index];
                    break;
                case EDeviceType.FETK:
                    deviceData = ohiData.ETK_XETK_DEVICES.FETKS[index];
                    break;
                case EDeviceType.XETKM:
                    deviceData = ohiData.ETK_XETK_DEVICES.XETKMS[index];
                    // This flag is set only here and for FETKM, so other device types never get
                    // hidden entries.
                    hideFeaturesWithKeySubstring = true;
                    break;
                case EDeviceType.FETKM:
                    deviceData = ohiData.ETK_XETK_DEVICES.FETKMS[index];
                    hideFeaturesWithKeySubstring = true;
                    break;
                case EDeviceType.METK:
                    deviceData = ohiData.ETK_XETK_DEVICES.METKS[index];
                    break;
                default:
                    // Unknown device types read from the XETKS list with the same index.
                    deviceData = ohiData.ETK_XETK_DEVICES.XETKS[index];
                    break;
            }

            if (deviceData.XETK_CONFIG_PAIRS != null)
            {
                foreach (var configPair in deviceData.XETK_CONFIG_PAIRS)
                {
                    // For example, an XETKM pair with LOGICAL true gives hide = true, while the
                    // same pair on an ETK device gives false.
                    bool hideFeature = hideFeaturesWithKeySubstring && configPair.LOGICAL;
                    string value = configPair.VALUE;
                    // Indexer assignment instead of Add, so a repeated PARAMETER overwrites the
                    // earlier entry rather than throwing; the last pair wins.
                    configInfoDict[configPair.PARAMETER] = (value, hideFeature);
                }
            }

            return configInfoDict;
        }
    }
}
