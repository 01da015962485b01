using System;
using System.Collections.Generic;

namespace DORSAVEL.XCT.BLC.Project
{

    using FunctionLibrary;

    using DORSAVEL.XCT.BLC.Model;

    /// <summary>
    /// Delegate for dataModel events.
    /// </summary>
    /// <param name="sender">The object sending the event</param>
    /// <param name="e">The event arguments.</param>
    public delegate void ModelEventHandler(IModel sender, EventArgs e);

    /// <summary>
    /// The root object, holding models, devices, projects and the active selection, and passing on
    /// the project events of the active project.
    /// </summary>
    public interface IWorkspace : IModifiable, ISelectable, INotifiable
    {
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

        event ProjectEventHandler OnChangeProjectEventHandler;
        event EventHandler OnChangeProjectListEventHandler;


        /// <summary>
        /// Each configuration operation raises its own Before, On and After triplet.
        /// </summary>
        event ConfigEventHandler BeforeLoadConfigEventHandler;
        event ConfigEventHandler OnLoadConfigEventHandler;
        event ConfigEventHandler AfterLoadConfigEventHandler;

        event ConfigEventHandler BeforeSaveConfigEventHandler;
        event ConfigEventHandler OnSaveConfigEventHandler;
        event ConfigEventHandler AfterSaveConfigEventHandler;

        event ConfigEventHandler BeforeUploadConfigEventHandler;
        event ConfigEventHandler OnUploadConfigEventHandler;
        event ConfigEventHandler AfterUploadConfigEventHandler;

        event ConfigEventHandler BeforeDownloadConfigEventHandler;
        event ConfigEventHandler OnDownloadConfigEventHandler;
        event ConfigEventHandler AfterDownloadConfigEventHandler;

        event ConfigEventHandler OnAddConfigEventHandler;
        event ConfigEventHandler OnRemoveConfigEventHandler;
        event ConfigEventHandler OnDisposeConfigEventHandler;
        event ConfigEventHandler OnChangeConfigEventHandler;
        event EventHandler OnChangeConfigListEventHandler;


        event DeviceEventHandler OnChangeDeviceEventHandler;

        event EventHandler OnChangeDeviceListEventHandler;


        event ModelEventHandler OnChangeModelEventHandler;
        event EventHandler OnChangeModelListEventHandler;


        event SelectionEventHandler OnChangeSelectionEventHandler;

        event EventHandler UserModeChanged;

        IModelList Models { get; }

        IDeviceList Devices { get; }

        IHardwareAccess HardwareAccess { get; }

        IProjectList Projects { get; }

        /// <summary>
        /// ActiveProject and ActiveDevice are read-only and follow from the active configuration.
        /// </summary>
        IProject ActiveProject { get; }

        IConfiguration ActiveConfiguration { get; set; }

        IDevice ActiveDevice { get; }

        UserMode Mode { get; set; }

        /// <summary>
        /// True while the device list is being refreshed.
        /// </summary>
        bool IsUpdatingDevices { get; }

        bool ActiveDeviceSupport { get; set; }

        IConfiguration GetConfiguration(string strIdentifier);

        IModel GetModel(string modelIdentifier);

        /// <summary>
        /// Looks up a model by device type and by id with extension.
        /// </summary>
        IModel GetModel(string deviceTypeName, ulong baseId, ulong extension);

        void Update();

        void Clear();

        void Test();

        /// <summary>
        /// The flag separates a user disconnect from a device that was lost.
        /// </summary>
        void RemoveDevice(IDevice device, bool disconnectedByUser);

        IList<IModel> GetExchangeableModels(IModelData model);

        /// <summary>
        /// Reboots the ECU to which the given device belongs.
        /// </summary>
        /// <param name="device">Any device of the ECU that shall be rebooted.</param>
        void RebootDevice(IDevice device);

        /// <summary>
        /// Called before Update when devices are refreshed.
        /// </summary>
        void PrepareDeviceUpdate();

        /// <summary>
        /// Gets all as availalble determined microcontroller types and hence ECU devices. 
        /// </summary>
        /// <returns>Yields the determined device type names.<remarks>Empty if no device detected so far.</remarks></returns>
        string[] GetAllAvailableMicroControllers();

        /// <summary>
        /// Gets all devices from the same ECU as the given device.
        /// </summary>
        /// <param name="device">The device whose ECU the other logical devices are searched for.</param>
        /// <returns>List of logical devices.</returns>
        IDevice[] FindOtherLogicalDevices(IDevice device);
    }
}
