#pragma warning disable 1591

namespace DORSAVEL.XCT.BLC.Project
{
    using Dorsavel.ETKA2LHandler;

    using System;
    using System.Collections.Generic;

    using FunctionLibrary;

    using DORSAVEL.XCT.BLC.Model;

    public delegate void ModificationEventHandler(IModifiable sender, IModificationEventArgs e);

    public delegate void NotificationEventHandler(INotifiable sender, INotificationEventArgs e);

    public delegate void ProjectEventHandler(IProject sender, System.EventArgs e);

    public delegate void WorkspaceEventHandler(IWorkspace sender, System.EventArgs e);

    public enum UserMode
    {
        /// <summary>
        /// BEGINNER, Default and Normal all equal Standard (0), which is also default(UserMode).
        /// </summary>
        Standard,
        Extended,
        /// <summary>
        /// Admin, EXPERT and EWorkspaceMode_Operator all equal Extended (1). TestMode (2) is the
        /// only other distinct value.
        /// </summary>
        Admin = Extended,
        BEGINNER = Standard,
        Default = Standard,
        EXPERT = Extended,
        Normal = Standard,
        TestMode = 2,
        /// <summary>
        /// The mode that also shows restricted monitoring variables.
        /// </summary>
        EWorkspaceMode_Operator = Extended,
    }

    public enum RemoveDataReason
    {
        Modification,
        Save,
        /// <summary>
        /// Equals Modification (0), so the two names cannot be told apart at run time.
        /// </summary>
        ConfigurationModified = Modification,
    }

    public enum XetkEventKeys
    {
        /// <summary>
        /// Starts at 1 explicitly, so 0, which is default(XetkEventKeys), has no name.
        /// </summary>
        Reset = 1,
        XETK_EVENT_RESET_DEVICE = Reset
    }

    public interface IProject : IIdentifiable, IModifiable, ISelectable, INotifiable, IWorkspaceAssignment
    {
        /// <summary>
        /// Each operation has a Before, On and After event, in the same order as the
        /// ProjectNotification values.
        /// </summary>
        event ProjectEventHandler BeforeCreateProjectEventHandler;
        event ProjectEventHandler OnCreateProjectEventHandler;
        event ProjectEventHandler AfterCreateProjectEventHandler;

        event ProjectEventHandler BeforeOpenProjectEventHandler;
        event ProjectEventHandler OnOpenProjectEventHandler;
        event ProjectEventHandler AfterOpenProjectEventHandler;

        event ProjectEventHandler BeforeSaveProjectEventHandler;
        event ProjectEventHandler OnSaveProjectEventHandler;
        event ProjectEventHandler AfterSaveProjectEventHandler;

        event ProjectEventHandler BeforeCloseProjectEventHandler;
        event ProjectEventHandler OnCloseProjectEventHandler;
        event ProjectEventHandler AfterCloseProjectEventHandler;

        /// <summary>
        /// These use ModificationEventHandler, which passes an IModifiable sender and modification
        /// args rather than the project.
        /// </summary>
        event ModificationEventHandler OnChangeConfigEventHandler;
        event ModificationEventHandler OnChangeProjectDataEventHandler;
        event ModificationEventHandler AfterMemoryLayoutChangedEventHandler;

        int Index { get; set; }

        string FilePath { get; set; }

        IConfigList Configurations { get; }

        bool IsTemporary { get; set; }

        bool IsTrace2Ram { get; set; }

        IProjectData ProjectData { get; set; }

        string ModelIdentifier { get; set; }

        /// <summary>
        /// The single-model Create returns the new IConfiguration. The collection overload returns
        /// nothing and takes an optional default controller name that defaults to null.
        /// </summary>
        IConfiguration Create(IModel pModel, bool populate, bool overwriteProjectData);

        void Create(ICollection<IModel> pModels, string defaultController = null);

        IConfiguration Append(IModel pModel, bool populate, bool overwriteProjectData, string defaultController = null);

        void Append(ICollection<IModel> pModels, bool overwriteProjectData, string defaultController = null);

        void Append(IProject pProject);

        /// <summary>
        /// etkXetkIdRefsToLoad lists the device id references to load. The two bools are passed as
        /// flags for hardware features and the project configuration extension.
        /// </summary>
        void Open(string strFilePath, bool useHwFeatures, bool applyProjectConfigurationExtension, List<ulong> etkXetkIdRefsToLoad);

        void Populate(ETK_XETK_DATA ohiData, bool useHwFeatures);

        void Populate(ETK_XETK_DATA ohiData, bool useHwFeatures, IConfiguration config);

        void Save();

        void Save(string strFilePath);

        void Close();

        void Purge();

        bool IsEmpty();

        A2lExportResult GetA2lExport(IA2LExportSettings exportSettings);

        A2lExportResult GetA2LMerge(IA2LExportSettings exportSettings, string sourceFilePath);

        IDictionary<DORSAVEL.XCT.BLC.Model.IConfigFeature, IConfiguration> GetA2LInvalidConfigFeatures();

        bool ContainsDeviceType(IModelData deviceModel);

        void PlausibilityCheck();

        IProjectMemorySegment CreateMemorySegment(MEMORY_SEGMENT ohiSegment);

        void CompletelyLinkMemorySegment(IProjectMemorySegment segment);

        void CreateNewMemorySegment();

        void RemoveMemorySegment(IProjectMemorySegment projectSegment);

        /// <summary>
        /// The MemoryProperty argument names the changed property. Because aliases share values,
        /// EndAddress and End arrive as the same value (2).
        /// </summary>
        void OnMemoryLayoutChanged(IConfiguration sender, IConfigMemorySegment segment, MemoryProperty property);

        void PrepareOhiDataModel(ETK_XETK_DATA ohiData, IConfiguration config, bool usedForDownload);

        void UpdateConfigurations(IConfiguration sender, System.EventArgs e);

        void SetModified(bool modified);

        ETK_XETK_DATA CreateOHIDataModel();

        void RemoveNonConfigurableData(RemoveDataReason reason);

        bool CanAppendNewConfiguration();

        void RemoveExclusivelyUsedData(IConfiguration configuration);

        /// <summary>
        /// Returns an EInvalidtyType and a configuration name through the out parameter. C#
        /// requires that name to be assigned on every return.
        /// </summary>
        EInvalidtyType CheckProjectValidity(bool checkConfigurations, out string invalidConfigName);

        void Clear();
    }
}
