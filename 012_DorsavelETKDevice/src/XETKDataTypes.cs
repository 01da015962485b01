namespace Dorsavel.ETKDevice
{
    using System;
    using System.CodeDom.Compiler;
    using System.Xml.Serialization;

    /// <summary>
    /// Specifies the condition under which the information element is applied.
    /// </summary>
    [GeneratedCodeAttribute("xsd", "4.8.9037.0")]
    [SerializableAttribute()]
    [XmlTypeAttribute(AnonymousType=true)]
    public enum AvailabilityCondition
    {
        
        /// <remarks/>
        Always,
        
        /// <remarks/>
        XPath,
    }

#region Copied file from A2LHandler


    /// <summary>
    /// Interface for device specific extensions
    /// An extension can implement this interface if it wants to 
    /// determine the device type
    /// </summary>
    public interface IDeviceInfo
    {

        Dorsavel.ETKA2LHandler.OhiDeviceType DeviceType { get; }

    }


   
    /// <summary>
    /// Supplies the Dll-paths that are required inside Etk.Device.dll.
    /// This interface is defined for PocketUsage using a wrapper, since PowerStart needs direct access to the classes
    /// and thus cannot use dynamic binding.
    /// Dynamic binding used for accessing XETKDevice is done for easy prototyping of new device behavior (southern solution).
    /// </summary>
    public interface IDorsavelGeneralAccessWrapper
    {
        /// <summary>
        /// The registry contains multiple dll (e.g xETKDevice.dll) and is version dependent.
        /// Therefore a Shared Component which shall be used needs to be identified by Name (corresponds to the fileName)
        /// as version is opaque and unknown to the client.
        /// <param name="dllName">The dll name, for which the path shall be returned.</param>
        /// <returns>The dll path with given dllName.</returns>
        /// </summary>
        string GetSharedDllPathFromRegistry(string dllName);

        /// <summary>
        /// Retrieves the directory path of the DORSAVEL shared components
        /// assumes version dependency and queries the registry (fails if registry not correct)
        /// </summary>
        /// <returns>The DORSAVEL shared file path.</returns>
        string GetDORSAVELSharedFilePath();

    }

    /// <summary>
    /// Specifies the type of selection that is configured.
    ///   Selection:
    ///     Input must value must be valid according to A2L data and
    ///     at least one valid selection must be available despite
    ///     individual limitations and default settings.
    ///   Input:
    ///     Drawbacks from Selection are eliminated. Selection map has to be filled,
    ///     but does not need to cover the full value range. If value is not contained
    ///     in the selection map, fallback to default value is used .
    /// </summary>
    [GeneratedCodeAttribute("xsd", "4.8.9037.0")]
    [SerializableAttribute()]
    [XmlTypeAttribute(AnonymousType=true)]
    [XmlRootAttribute(Namespace="", IsNullable=false)]
    public enum SelectionType
    {
        
        /// <remarks/>
        Select,
        
        /// <remarks/>
        Input,
    }
    #endregion

#region xetk.xsd

#region Application Information

    [GeneratedCodeAttribute("xsd", "4.8.9037.0")]
    [SerializableAttribute()]
    [XmlTypeAttribute(AnonymousType=true)]
    public enum XETKApplicationInformationAsap1bTargetRunningStateModel
    {

        /// <remarks/>
        Parallel,

        /// <remarks/>
        Serial,

        /// <remarks/>
        SerialStby,
    }

#endregion Application Information

#region Functionality

    [GeneratedCodeAttribute("xsd", "4.8.9037.0")]
    [SerializableAttribute()]
    [XmlTypeAttribute(AnonymousType=true)]
    public enum XETKFunctionalityDynamicEmulationRamConfigurationMethod
    {

        /// <remarks/>
        EMUManagedByXETK,

        /// <remarks/>
        EMUManagedByOCT,
    }

    [GeneratedCodeAttribute("xsd", "4.8.9037.0")]
    [SerializableAttribute()]
    [XmlTypeAttribute(AnonymousType=true)]
    public enum XETKFunctionalityPriorityMappingTraceRaster
    {

        /// <remarks/>
        HighestAndSamePriority,

        /// <remarks/>
        LowestAndSamePriority,

        /// <remarks/>
        HighestAndUniquePriority,
    }

    [GeneratedCodeAttribute("xsd", "4.8.9037.0")]
    [SerializableAttribute()]
    [XmlTypeAttribute(AnonymousType=true)]
    public enum XETKFunctionalityXcpEventGenerationGenerationMethod
    {

        /// <remarks/>
        AutoGenerate,

        /// <remarks/>
        RasterPrioIfNoTrace,

        /// <remarks/>
        RasterPrio,
    }

#endregion Functionality

#endregion xetk.xsd

}
