/*
 * Provides the shared base for GETK initializers and a minimal device type holding only an ID,
 * which fills the generic parameter of ETKInitializerBase. The base requests an Ethernet bus
 * resource and takes item identifiers from search results. It performs no device-specific checks
 * and reports no display name.
 */
using System;
using System.Collections.Generic;
using Dorsavel.ETKA2LHandler;
using Dorsavel.Base.Shared;
using Dorsavel.HWConfiguration.Framework;

namespace Dorsavel.ETKDevice
{
    /// <summary>
    /// Minimal device type with only DEVICE_ID, used as the generic argument for the GETK
    /// initializers.
    /// </summary>
    public class DummyGetkDeviceType
    {
        public ulong DEVICE_ID { get; set; }
    }

    /// <summary>
    /// Initializer for communication objects.
    /// </summary>
    public abstract class GETKInitializerBase : ETKInitializerBase<DummyGetkDeviceType>, IItemIdentifierSupport
    {

        protected GETKInitializerBase(OhiDeviceType deviceType)
            : base(deviceType)
        {
        }

        public override string GetResourceRequest()
        {
            return ResourceRequestHandler.GetResourceRequestEthernetBus();
        }

        protected override bool UpdateFromSearchResultDictionary(Dictionary<string, string> searchResultDict)
        {
            return SearchResultHandler.ExtractItemIdentifier(this, searchResultDict);
        }

        protected override void DeviceSpecificChecks(ETK_XETK_DATA dataModel)
        {
            // Nothing special to check
        }

        protected override string GetDisplayName()
        {
            return null;
        }

        protected override bool NeedsResourceRequest()
        {
            return true;
        }

        /// <summary>
        /// Returns the text between the last '/' and the last ':'. For "x/SYS2:5" startPos is 1 and
        /// endPos is 6, so Substring(2, 4) gives "SYS2". A '/' at index 0, or no ':' after the '/',
        /// gives "".
        /// </summary>
        public static string GetSystemName(string uriName)
        {
            var systemName = "";
            var startPos = uriName.LastIndexOf("/");
            var endPos = uriName.LastIndexOf(":");

            if (startPos > 0 && endPos > startPos)
            {
                systemName = uriName.Substring(startPos + 1, endPos - startPos - 1);
            }

            return systemName;
        }

    }
}
