/*
 * Holds a raster-configuration notification kind and its list of rasters as event data. Both are
 * readable only through explicit IConfigRastersEventArgs members, so callers must see the object
 * as that interface to get them.
 */
using System.Collections.Generic;
using DORSAVEL.XCT.BLC.Project;
using DORSAVEL.XCT;

namespace DORSAVEL.XCT.BLC.Project
{
    internal class ConfigRasterEvents : IConfigRastersEventArgs, INotificationEventArgs
    {
        private readonly IList<IConfigRaster> m_configRaster;
        private readonly EConfigRasterNotification m_configRasterNotification;

        /// <summary>
        /// The list reference is stored as passed, with no copy or null check, so later caller
        /// changes show through ConfigRaster.
        /// </summary>
        public ConfigRasterEvents(EConfigRasterNotification configRasterNotification, IList<IConfigRaster> configRaster)
        {
            m_configRasterNotification = configRasterNotification;
            m_configRaster = configRaster;
        }

        EConfigRasterNotification IConfigRastersEventArgs.ConfigRasterNotification
        {
            get { return m_configRasterNotification; }
        }

        IList<IConfigRaster> IConfigRastersEventArgs.ConfigRaster { get { return m_configRaster; } }
    }
}
