// Stand-in for the XmlComMediator7 COM interop (namespace XmlMediator): each mediator holds a MediatedObject and
// writes it as XML. The stand-in writes every set public property as an element of the same name (arrays as
// repeated elements, null values left out), with the mediated type's name as the root.
using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Text;
using System.Xml;

namespace XmlMediator
{
    public abstract class MediatorBase<T> where T : new()
    {
        private readonly T _mediatedObject = new T();

        public T MediatedObject
        {
            get { return _mediatedObject; }
        }

        public string WriteToString()
        {
            StringBuilder sb = new StringBuilder();
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Indent = true;
            settings.OmitXmlDeclaration = true;
            using (XmlWriter writer = XmlWriter.Create(new StringWriter(sb), settings))
            {
                WriteObject(writer, typeof(T).Name, _mediatedObject);
            }
            return sb.ToString();
        }

        private static void WriteObject(XmlWriter writer, string name, object value)
        {
            if (value == null)
            {
                return;
            }
            Type type = value.GetType();
            if (type.IsPrimitive || type.IsEnum || value is string || value is decimal)
            {
                writer.WriteElementString(name, Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture));
                return;
            }
            if (value is IEnumerable)
            {
                foreach (object item in (IEnumerable)value)
                {
                    WriteObject(writer, name, item);
                }
                return;
            }
            writer.WriteStartElement(name);
            foreach (PropertyInfo property in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                WriteObject(writer, property.Name, property.GetValue(value, null));
            }
            writer.WriteEndElement();
        }
    }

    /// <summary>Use case the host works in; only stored and handed on by the callers.</summary>
    public class UseCase
    {
    }

    // Protocol of a configuration (name/value pairs shown to the user).
    public class ProtocolConfig { public hwItem hwItem { get; set; } }
    public class ProtocolConfigXmlMediator : MediatorBase<ProtocolConfig> { }
    public class ProtocolConfigXmlMediatorClass : ProtocolConfigXmlMediator { }
    public class hwItem { public hwItemConfiguration hwItemConfiguration { get; set; } }
    public class hwItemClass : hwItem { }
    public class hwItemConfiguration { public attribute[] attribute { get; set; } }
    public class hwItemConfigurationClass : hwItemConfiguration { }
    public class attribute { public string name { get; set; } public string Value { get; set; } }
    public class attributeClass : attribute { }

    // Signal groups (one per raster).
    public class SignalGroupInfo { public signalGroups signalGroups { get; set; } }
    public class SignalGroupXmlMediator : MediatorBase<SignalGroupInfo> { }
    public class SignalGroupXmlMediatorClass : SignalGroupXmlMediator { }
    public class signalGroups { public signalGroup[] signalGroup { get; set; } }
    public class signalGroupsClass : signalGroups { }
    public class signalGroup
    {
        public string sigGrpName { get; set; }
        public long sigGrpId { get; set; }
        public double sigGrpRate { get; set; }
        public int sigGrpScalingUnit { get; set; }
        public double sigGrpFastestRate { get; set; }
        public string qpBlob { get; set; }
    }
    public class signalGroupClass : signalGroup { }

    // ECU configuration.
    public class ECUConfig
    {
        public ChecksumQualifier DefaultChecksumQualifier { get; set; }
        public AddressMapping[] AddressMappings { get; set; }
        public AddressRange[] ChecksumExclusionRanges { get; set; }
        public CodeCheckSupport CodeCheckSupport { get; set; }
        public CalibrationMethod[] SupportedCalibrationMethod { get; set; }
        public ResourceDataRequest ResourceDataRequest { get; set; }
    }
    public class ECUConfigXmlMediator : MediatorBase<ECUConfig> { }
    public class ECUConfigXmlMediatorClass : ECUConfigXmlMediator { }

    public enum ChecksumQualifier { AsapChecksumLowAuto, AsapChecksumSoftDef1 }
    public enum ProgramType { ProgramTypeData, ProgramTypeCode, ProgramTypeReserved, ProgramTypeRAM }
    public enum DatasetPage { DatasetPageStandard, DatasetPageRamActive, DatasetPageMultiAccess }

    public class AddressMapping
    {
        public ulong ASAP2StartAddress { get; set; }
        public ulong DeviceStartAddress { get; set; }
        public ulong Length { get; set; }
        public ProgramType ProgramType { get; set; }
    }
    public class AddressMappingClass : AddressMapping { }
    public class AddressRange { public ulong StartAddress { get; set; } public ulong Length { get; set; } }
    public class AddressRangeClass : AddressRange { }
    public class A1bService { public ulong CommandID { get; set; } }
    public class A1bServiceClass : A1bService { }
    public class CodeCheckPattern { public ulong StartAddress { get; set; } public ulong Length { get; set; } public DatasetPage Page { get; set; } }
    public class CodeCheckPatternClass : CodeCheckPattern { }
    public class CodeCheckSupport { public A1bService A1bConfigService { get; set; } public CodeCheckPattern[] CodeCheckPattern { get; set; } }
    public class CodeCheckSupportClass : CodeCheckSupport { }
    public class CalibrationMethod { public string name { get; set; } public ushort version { get; set; } }
    public class CalibrationMethodClass : CalibrationMethod { }
    public class Checksum
    {
        public ChecksumQualifier ChecksumQualifier { get; set; }
        public ulong StartAddress { get; set; }
        public ulong Length { get; set; }
        public DatasetPage Page { get; set; }
    }
    public class ChecksumClass : Checksum { }
    public class ChecksumRequest { public A1bService A1bConfigService { get; set; } public Checksum[] Checksum { get; set; } }
    public class ChecksumRequestClass : ChecksumRequest { }
    public class ResourceDataRequest { public ChecksumRequest ChecksumRequest { get; set; } }
    public class ResourceDataRequestClass : ResourceDataRequest { }

    // Bus resource requests.
    public class ResourceRequest { public BusResourceRequest[] BusResourceRequest { get; set; } }
    public class ResourceRequestXmlMediator : MediatorBase<ResourceRequest> { }
    public class ResourceRequestXmlMediatorClass : ResourceRequestXmlMediator { }
    public class BusResourceRequest { public string busType { get; set; } public StaticBusResRequest[] staticBusResourceRequest { get; set; } }
    public class BusResourceRequestClass : BusResourceRequest { }
    public class StaticBusResRequest { public string resourceType { get; set; } public string valueString { get; set; } }
    public class StaticBusResRequestClass : StaticBusResRequest { }
}
