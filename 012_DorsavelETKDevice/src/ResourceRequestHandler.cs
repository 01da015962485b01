/*
 * Builds resource request XML strings for a bus type through XmlMediator objects. Each public
 * method names a bus type and, optionally, one static requirement given as a resource type and a
 * value string. CreateTargetBusRequest wraps these into a single bus request inside a resource
 * request mediator and serializes it.
 */
using System;
using Dorsavel.QuaneRix;

namespace Dorsavel.ETKDevice
{
    public static class ResourceRequestHandler
    {

        private const String EthernetBus = "ETH::Bus";
        private const String EtkBus = "ETK::Bus";
        private const String EtkTriggerMode = "ETK::TriggerMode";

        public static String GetResourceRequestEthernetBus()
        {
            return CreateTargetBusRequest(EthernetBus);
        }

        public static String GetResourceRequestStaticEthernetBus()
        {
            // Unlike GetResourceRequestEthernetBus, this adds a static requirement on the same
            // Ethernet bus resource type.
            XmlMediator.StaticBusResRequest[] staticRequestList = CreateStaticRequest(EthernetBus, "1");
            return CreateTargetBusRequest(EthernetBus, staticRequestList);
        }

        public static String GetResourceRequestStaticEtkBus()
        {
            // Here the static requirement names the trigger-mode resource, while the bus type is
            // the ETK bus.
            XmlMediator.StaticBusResRequest[] staticRequestList = CreateStaticRequest(EtkTriggerMode, "2");
            return CreateTargetBusRequest(EtkBus, staticRequestList);
        }

        private static XmlMediator.StaticBusResRequest[] CreateStaticRequest(String resourceType, String value)
        {
            var staticBusResourceRequestList = new XmlMediator.StaticBusResRequestClass();
            staticBusResourceRequestList.resourceType = resourceType;
            staticBusResourceRequestList.valueString = value;
            return new XmlMediator.StaticBusResRequest[] { staticBusResourceRequestList };
        }

        /// <summary>
        /// A null static list, the default, requests the bus type with no static requirements.
        /// </summary>
        private static String CreateTargetBusRequest(String resourceType, XmlMediator.StaticBusResRequest[] staticRequestList = null)
        {
            var busResourceRequest = new XmlMediator.BusResourceRequestClass();
            busResourceRequest.busType = resourceType;
            busResourceRequest.staticBusResourceRequest = staticRequestList;

            var resourceRequestXmlMediator = new XmlMediator.ResourceRequestXmlMediatorClass();
            resourceRequestXmlMediator.MediatedObject.BusResourceRequest = new XmlMediator.BusResourceRequest[] { busResourceRequest };

            return resourceRequestXmlMediator.WriteToString();
        }

    }
}
