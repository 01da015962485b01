namespace Dorsavel.ETKDevice
{
    using System;
    using System.Xml;
    using System.Xml.Serialization;

    // Classes of the XETK application information (XETKAppData) that xetkDataModel.cs and HWCOptions.cs use and no
    // generated file holds, written from their uses in the style of the generated classes around them.

    /// <remarks/>
    [Serializable]
    [XmlType(AnonymousType = true)]
    public partial class XETKFunctionalityCreateDefaultOverlayConfig
    {
        /// <remarks/>
        public bool Supported { get; set; }
    }

    /// <remarks/>
    [Serializable]
    [XmlType(AnonymousType = true)]
    public partial class XETKFunctionalityGenerateCpuDescriptionFile
    {
        /// <remarks/>
        public bool Supported { get; set; }
    }

    /// <remarks/>
    [Serializable]
    [XmlType(AnonymousType = true)]
    public partial class XETKFunctionalityPriorityMapping
    {
        /// <remarks/>
        public bool Supported { get; set; }

        /// <remarks/>
        public XETKFunctionalityPriorityMappingTraceRaster TraceRaster { get; set; }

        /// <remarks/>
        [XmlIgnore]
        public bool TraceRasterSpecified { get; set; }
    }

    /// <remarks/>
    [Serializable]
    [XmlType(AnonymousType = true)]
    public partial class XETKFunctionalityXcpEventGeneration
    {
        /// <remarks/>
        public bool Supported { get; set; }

        /// <remarks/>
        public XETKFunctionalityXcpEventGenerationGenerationMethod GenerationMethod { get; set; }

        /// <remarks/>
        [XmlIgnore]
        public bool GenerationMethodSpecified { get; set; }
    }

    /// <remarks/>
    [Serializable]
    [XmlType(AnonymousType = true)]
    [XmlRoot(Namespace = "", IsNullable = false)]
    public partial class FETKFunctionality
    {
        /// <remarks/>
        public FETKFunctionalityDataModelUtilization DataModelUtilization { get; set; }
    }

    /// <remarks/>
    [Serializable]
    [XmlType(AnonymousType = true)]
    public partial class FETKFunctionalityDataModelUtilization
    {
        /// <remarks/>
        public bool ETKDualModeAllowed { get; set; }
    }

    /// <remarks/>
    [Serializable]
    [XmlType(AnonymousType = true)]
    public class Availability
    {
        /// <remarks/>
        [XmlAttribute]
        public AvailabilityCondition Condition { get; set; }

        /// <remarks/>
        public string XPath { get; set; }
    }

    /// <remarks/>
    [Serializable]
    [XmlType(AnonymousType = true)]
    public class HWCOptionsPlausibilityTableValidCombinationValidState
    {
        /// <remarks/>
        public string Key { get; set; }

        /// <remarks/>
        public string Value { get; set; }
    }

    /// <remarks/>
    [Serializable]
    [XmlType(AnonymousType = true)]
    public class InterfacesParametersTypeInterfaceParameters
    {
        /// <remarks/>
        [XmlAnyElement]
        public XmlElement[] Any { get; set; }
    }

    /// <remarks/>
    [Serializable]
    [XmlType(AnonymousType = true)]
    public class ConfigFeatureTypeConfigFeature
    {
        /// <remarks/>
        public string PARAMETER { get; set; }

        /// <remarks/>
        public string VALUE { get; set; }
    }
}
