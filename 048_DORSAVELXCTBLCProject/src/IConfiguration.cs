/*
 * Declares what one configuration object must provide. It has Before, On and After events around
 * create, load, save, upload and download. It holds string feature values looked up by key and
 * manages config memory segments. It moves its data to and from ETK_XETK_DATA through Populate,
 * ExtractData, InitializeFromDataModel and the CreateOHIDataModel variants. Its base interfaces
 * add identity, a modification controller, a notification controller, selection, and project and
 * device assignment. A separate IControllerAssignment exposes only a write-only controller name.
 */
using System;
using System.Collections.Generic;
using DORSAVEL.XCT.BLC.Model;
using DORSAVEL.XCT.HAC.Project;

namespace DORSAVEL.XCT.BLC.Project
{
    /// <summary>
    /// Implementers must also supply Dispose, Identifier and Name, a ModificationController, a
    /// NotificationController and a settable Device, plus the members of ISelectable and
    /// IProjectAssignment.
    /// </summary>
    public interface IConfiguration : IDisposable, IIdentifiable, IModifiable, ISelectable, INotifiable, IProjectAssignment, IDeviceAssignment
    {
        /// <summary>
        /// All events on this interface use the single ConfigEventHandler type, so one handler
        /// signature fits every stage of every operation.
        /// </summary>
        event ConfigEventHandler                BeforeCreateConfigEventHandler;
        event ConfigEventHandler                OnCreateConfigEventHandler;
        event ConfigEventHandler                AfterCreateConfigEventHandler;

        event ConfigEventHandler                BeforeLoadConfigEventHandler;
        event ConfigEventHandler                OnLoadConfigEventHandler;
        event ConfigEventHandler                AfterLoadConfigEventHandler;

        event ConfigEventHandler                BeforeSaveConfigEventHandler;
        event ConfigEventHandler                OnSaveConfigEventHandler;
        event ConfigEventHandler                AfterSaveConfigEventHandler;

        event ConfigEventHandler                BeforeUploadConfigEventHandler;
        event ConfigEventHandler                OnUploadConfigEventHandler;
        event ConfigEventHandler                AfterUploadConfigEventHandler;

        event ConfigEventHandler                BeforeDownloadConfigEventHandler;
        event ConfigEventHandler                OnDownloadConfigEventHandler;
        event ConfigEventHandler                AfterDownloadConfigEventHandler;

        /// <summary>
        /// Dispose comes from IDisposable, while this event is declared alongside it on the same
        /// interface.
        /// </summary>
        event ConfigEventHandler                OnDisposeConfigEventHandler;

        event ConfigEventHandler                OnChangeConfigEventHandler;
        event ConfigEventHandler                OnActivatedEventHandler;

        /// <summary>
        /// Declared next to OnMemoryLayoutChanged and the MemoryLayoutCalculator property, but no
        /// link between them is stated by the interface.
        /// </summary>
        event ConfigEventHandler                AfterMemoryLayoutRecalculatedEventHandler;

        event ConfigEventHandler                AfterModelIdentifierChanged;

        event ConfigEventHandler                OnDeviceReferenceModified;

        int                                     Index { get; set; }                    // is 1-based instead of 0-based and is only used in multiple mode

        /// <summary>
        /// Read-only, so the config data object can be reached but not replaced through this
        /// interface.
        /// </summary>
        IConfigData                             ConfigData { get; }

        /// <summary>
        /// ModelData below has no setter, so this string and Create(IModel, …) are the only members
        /// here that take a model in.
        /// </summary>
        string                                  ModelIdentifier { get; set; }

        EDeviceType                             DeviceType { get; }

        bool                                    Available { get; }

        IModelData                              ModelData { get; }

        IMemoryLayoutCalculator                 MemoryLayoutCalculator { get; }

        /// <summary>
        /// Read-only flag with no companion setter or event on this interface.
        /// </summary>
        bool                                    IsDistab17MemoryDistributedInDevice { get; }

        /// <summary>
        /// Tests one feature key, while FeaturesValid takes no key.
        /// </summary>
        bool                                    IsValid(string strKey);

        /// <summary>
        /// Returns feature objects from the Model namespace, written fully qualified because
        /// IConfigFeature is also used unqualified elsewhere in these files.
        /// </summary>
        IList<DORSAVEL.XCT.BLC.Model.IConfigFeature> GetA2LInvalidConfigFeatures();

        /// <summary>
        /// Feature values are plain strings found by key; only the setter reports success, as a
        /// bool, while the getters return the stored, display and default forms separately.
        /// </summary>
        bool                                    SetFeatureValue(string strFeatureKey, string strValue);
        string                                  GetFeatureValue(string strFeatureKey);
        string                                  GetFeatureDisplayValue(string strFeatureKey); 
        string                                  GetFeatureDefaultValue(string strFeatureKey);
        void                                    SetFeaturesToDefault();

        bool                                    FeaturesValid { get; }

        /// <summary>
        /// CreateMemorySegment takes no argument and returns nothing, while removal takes either
        /// one segment or an array of them.
        /// </summary>
        void                                    CreateMemorySegment();
        void                                    RemoveMemorySegment(IConfigMemorySegment configSegment);
        void                                    RemoveMemorySegments(IConfigMemorySegment[] configSegments);


        /// <summary>
        /// overwriteProjectData matches the flag of the same name on Populate; defaultController
        /// may be omitted and is then null.
        /// </summary>
        void                                    Create(IModel pModel, bool populate, bool overwriteProjectData, string defaultController = null);

        void                                    Activate();

        /// <summary>
        /// ExtractData and Populate both take an ETK_XETK_DATA, an index and a hardware-features
        /// flag; only ExtractData takes a deviceId and only Populate takes overwriteProjectData.
        /// </summary>
        void                                    ExtractData(ETK_XETK_DATA data, int index, int deviceId, bool useHardwareFeatures);
        void                                    Populate(ETK_XETK_DATA data, int index, bool useHardwareFeatures, bool overwriteProjectData);
        void                                    ApplyXcpA2lData(IProjectData projectData, ETK_XETK_DATA data);
        
        /// <summary>
        /// Upload takes just the device, while Download also takes downloadPhysicalConfiguration,
        /// the same flag CreateXctInfoOnlineData receives.
        /// </summary>
        void                                    Upload(IDevice pDevice);
        void                                    Download(IDevice pDevice, bool downloadPhysicalConfiguration);

        void                                    CreateXctInfoOnlineData(ETK_XETK_DATA ohiData, IDevice device, bool downloadPhysicalConfiguration);
        void                                    CreateXcpDeviceConfiguration(string outpath);

        /// <summary>
        /// BeginUpdate and EndUpdate are declared as a pair, with IsUpdating as a query rather than
        /// a property.
        /// </summary>
        void                                    BeginUpdate();
        void                                    EndUpdate();
        bool                                    IsUpdating();

        /// <summary>
        /// Same arguments as ExtractData minus the device id.
        /// </summary>
        void                                    InitializeFromDataModel(ETK_XETK_DATA pOhi, int index, bool useHwFeatures);

        /// <summary>
        /// Returns a new IConfiguration rather than copying into an existing one.
        /// </summary>
        IConfiguration                          GetDeepCopy();

        /// <summary>
        /// Takes an IHardwareDevice rather than the IDevice that Upload and Download use.
        /// </summary>
        ETK_XETK_DATA                           CreateDownloadData(IHardwareDevice device);

        /// <summary>
        /// The single form maps one project segment to a returned config segment; the plural form
        /// returns nothing.
        /// </summary>
        IConfigMemorySegment                    CreateSpecificMemorySegment(IProjectMemorySegment projectSegment);
        void                                    CreateSpecificMemorySegments(IProjectMemorySegments projectSegments);

        void                                    RemoveLinkedMemorySegment(IProjectMemorySegment projectSegment);

        void                                    OnMemoryLayoutChanged();

        bool                                    IsTriggerAddressValidationEnabled();

        void                                    CheckCalibrationHandles(ICalibrationHandles handles);

        /// <summary>
        /// The plain form takes no target, while the compatible form builds against the given
        /// destination model.
        /// </summary>
        ETK_XETK_DATA                           CreateOHIDataModel();

        ETK_XETK_DATA                           CreateCompatibleOHIDataModel(IModelData destinationModel);

        /// <summary>
        /// IDevice declares a method with the same signature and return type.
        /// </summary>
        ExchangeabilityState                    CheckExchangeability(IConfiguration configuration);

        void                                    CleanUpAddressMappings(ETK_XETK_DATA ohiData);

        /// <summary>
        /// Returns an EInvalidtyType, while the download check below returns its result as a
        /// string.
        /// </summary>
        EInvalidtyType                          CheckConfigValidity(bool checkProject);

        string                                  CheckConfigDownloadValidity(IDevice device, bool checkProject);
    }

    /// <summary>
    /// Write-only, so an implementer can receive a controller name but callers cannot read it back
    /// through this interface.
    /// </summary>
    public interface IControllerAssignment
    {
        string                                  ControllerName { set; }
    }
}
