using System;
using System.Collections.Generic;
using DORSAVEL.XCT.ASC;
using DORSAVEL.XCT.ASC.Logging;
using DORSAVEL.XCT.BLC.Model;
using DORSAVEL.XCT.HAC.Project;

namespace DORSAVEL.XCT.BLC.Project {

    /// <summary>
    /// Ordered list of devices in a workspace; a device appears at most once, and every add, insert
    /// or remove raises the before, on and after events in that order.
    /// </summary>
    public class DeviceList : IDeviceList {

        #region Fields

        protected List<IDevice> m_pDevices;

        protected IWorkspace m_pWorkspace;

        private IModificationController m_pModificationController;

        #endregion

        #region Worker

        /// <summary>
        /// Initializes a new instance of a list of hardware devices.
        /// </summary>
        public DeviceList() {

            // Any failure during construction is only logged, so a caller can receive a list whose
            // fields were never set.
            try {

                ServiceProxy.Logging.AddEntry(string.Format("Begin to initialize a new instance of a list of hardware devices."), LoggingLevel.Level3);

                m_pDevices = new List<IDevice>();
                m_pWorkspace = null;
                m_pModificationController = new ModificationController();
                m_pModificationController.Owner = this;                

                ServiceProxy.Logging.AddEntry(string.Format("Initialized a new instance of a list of hardware devices."), LoggingLevel.Level3);

            } catch (Exception ex) {

                ServiceProxy.Logging.AddEntry(ex);

            }

        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the number of elements in the list.
        /// </summary>
        public int Count {
            get {
                return m_pDevices.Count;
            }
        }

        /// <summary>
        /// Gets whether the list is read-only.
        /// </summary>
        public bool IsReadOnly {
            get {
                return false;
            }
        }
        
        /// <summary>
        /// Gets or sets the workspace to which the object belongs.
        /// </summary>
        public IWorkspace Workspace {
            get {
                return m_pWorkspace;
            }
            set {
                m_pWorkspace = value;                
            }
        }

        /// <summary>
        /// Gets the modification controller associated with an object.
        /// </summary>
        public IModificationController ModificationController {
            get {
                return m_pModificationController;
            }
        }

        #endregion

        #region Implementations of interfaces

        public void CopyTo(IDevice[] array, int index) {
            m_pDevices.CopyTo(array, index);
        }

        public IEnumerator<IDevice> GetEnumerator() {
            return m_pDevices.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
            return m_pDevices.GetEnumerator();
        }

        /// <summary>
        /// Creates and returns a new instance of <see cref="IDevice" />.
        /// </summary>
        /// <returns>Created instance of <see cref="IDevice" />.</returns>
        public IDevice Create(string identifier) {

            ServiceProxy.Logging.AddEntry(string.Format("Begin to create the hardware device \"{0}\" via the corresponding list.", identifier ?? "..."), LoggingLevel.Level3);
            IDevice pDevice = new Device();
            pDevice.Identifier = identifier;
            ServiceProxy.Logging.AddEntry(string.Format("Created the hardware device \"{0}\" via the corresponding list.", identifier ?? "..."), LoggingLevel.Level3);

            return pDevice;

        }

        /// <summary>
        /// Creates a new instance of <see cref="IDevice" /> and adds it to this list.
        /// </summary>
        /// <returns>Created instance of <see cref="IDevice" />.</returns>
        public IDevice New(string identifier) {

            IDevice pDevice = Create(identifier);
            Add(pDevice);
            return pDevice;

        }

        /// <summary>
        /// Adds the specified <see cref="IDevice" /> to the list.
        /// </summary>
        /// <param name="d">Specified <see cref="IDevice" /> item that shall be added.</param>
        public void Add(IDevice d) {

            // Null and already contained devices are ignored silently, so adding twice raises no
            // events and does not mark the list modified.
            if (d != null && !Contains(d)) {

                ServiceProxy.Logging.AddEntry(string.Format("Begin to add the hardware device \"{0}\" to the corresponding list.", string.IsNullOrEmpty(d.Name) ? "..." : d.Name), LoggingLevel.Level3);

                // Before-handlers run while the device is not yet in the list, so they see the old
                // contents.
                if (BeforeAddDeviceEventHandler != null) {
                    BeforeAddDeviceEventHandler(d, new EventArgs());
                }

                // The device is stored before its workspace and parents are set, so On and After
                // handlers see a fully attached device.
                m_pDevices.Add(d);
                d.Workspace = Workspace;
                d.ModificationController.Parent = this;
                // The selection parent is the workspace itself, while the modification parent is
                // this list.
                d.SelectionController.Parent = Workspace;
                // Marks the list as having unsaved changes once the device is attached.
                ModificationController.Modified = true;

                if (OnAddDeviceEventHandler != null) {
                    OnAddDeviceEventHandler(d, new EventArgs());
                }

                if (AfterAddDeviceEventHandler != null) {
                    AfterAddDeviceEventHandler(d, new EventArgs());
                }

                ServiceProxy.Logging.AddEntry(string.Format("Added the hardware device \"{0}\" to the corresponding list.", string.IsNullOrEmpty(d.Name) ? "..." : d.Name), LoggingLevel.Level3);

            }

        }

        /// <summary>
        /// Inserts the hardware device into the list at the specified position.
        /// </summary>
        /// <param name="i">Zero-based position where the specified hardware device shall be inserted.</param>
        /// <param name="d">The hardware device that shall be inserted in the list.</param>
        public void Insert(int i, IDevice d) {

            // Same rules as Add; an index outside zero to Count makes List.Insert throw after the
            // before-handlers have already run.
            if (d != null && !Contains(d)) {

                ServiceProxy.Logging.AddEntry(string.Format("Begin to insert the hardware device \"{0}\" into the corresponding list.", string.IsNullOrEmpty(d.Name) ? "..." : d.Name), LoggingLevel.Level3);

                if (BeforeAddDeviceEventHandler != null) {
                    BeforeAddDeviceEventHandler(d, new EventArgs());
                }

                m_pDevices.Insert(i, d);
                d.Workspace = Workspace;
                d.ModificationController.Parent = this;
                d.SelectionController.Parent = Workspace;
                ModificationController.Modified = true;

                if (OnAddDeviceEventHandler != null) {
                    OnAddDeviceEventHandler(d, new EventArgs());
                }

                if (AfterAddDeviceEventHandler != null) {
                    AfterAddDeviceEventHandler(d, new EventArgs());
                }

                ServiceProxy.Logging.AddEntry(string.Format("Inserted the hardware device \"{0}\" into the corresponding list.", string.IsNullOrEmpty(d.Name) ? "..." : d.Name), LoggingLevel.Level3);

            }

        }

        /// <summary>
        /// Removes the specified <see cref="IDevice" /> from the list.
        /// </summary>
        /// <param name="d">Specified <see cref="IDevice" /> item that shall be removed.</param>
        public bool Remove(IDevice d) {

            bool pResult = false;

            // Unlike Add, a device that is not in the list still raises all three remove events;
            // only the detach and the modified flag depend on the removal succeeding.
            if (d != null) {

                ServiceProxy.Logging.AddEntry(string.Format("Begin to remove the hardware device \"{0}\" from the corresponding list.", string.IsNullOrEmpty(d.Name) ? "..." : d.Name), LoggingLevel.Level3);

                if (BeforeRemoveDeviceEventHandler != null) {
                    BeforeRemoveDeviceEventHandler(d, new EventArgs());
                }

                pResult = m_pDevices.Remove(d);

                if (pResult) {
                    // Workspace and modification parent are cleared, but the selection parent set
                    // on add is left as it was.
                    d.Workspace = null;
                    d.ModificationController.Parent = null;
                    ModificationController.Modified = true;
                }

                if (OnRemoveDeviceEventHandler != null) {
                    OnRemoveDeviceEventHandler(d, new EventArgs());
                }

                if (AfterRemoveDeviceEventHandler != null) {
                    AfterRemoveDeviceEventHandler(d, new EventArgs());
                }

                ServiceProxy.Logging.AddEntry(string.Format("Removed the hardware device \"{0}\" from the corresponding list.", string.IsNullOrEmpty(d.Name) ? "..." : d.Name), LoggingLevel.Level3);

            }

            return pResult;

        }

        /// <summary>
        /// Gets whether the list contains the specified <see cref="IDevice" />.
        /// </summary>
        /// <param name="d">Specified <see cref="IDevice" />.</param>
        /// <returns>Returns true, if the list contains the specified <see cref="IDevice" />; otherwise false.</returns>
        public bool Contains(IDevice d) {

            return m_pDevices.Contains(d);

        }

        /// <summary>
        /// Identifiers are compared ignoring case, and the first match in list order is returned;
        /// null when nothing matches.
        /// </summary>
        public IDevice Find(string identifier) {

            foreach (IDevice pDevice in this) {
                if (string.Compare(pDevice.Identifier, identifier, true) == 0) {
                    return pDevice;
                }
            }

            return null;

        }

        /// <summary>
        /// Matches by reference equality on the hardware device, not by value.
        /// </summary>
        public IDevice Find(IHardwareDevice hwDevice) {

            foreach (IDevice pDevice in this) {
                if (pDevice.HardwareDevice == hwDevice) {
                    return pDevice;
                }
            }

            return null;

        }

        /// <summary>
        /// Removes all items from the list.
        /// </summary>
        public void Clear() {

            Clear(true);

        }

        public void Clear(bool bDisposing) {

            ServiceProxy.Logging.AddEntry(string.Format("Begin to remove all hardware devices from the corresponding list."), LoggingLevel.Level3);

            // Groups all the removals into one modification block between Begin and End.
            ModificationController.BeginModification();

            // Always takes the current first element rather than iterating, because Remove changes
            // the list and would break a running enumerator. If a remove handler keeps the device
            // in the list, this loop never ends.
            while (Count > 0) {
                IEnumerator<IDevice> iterator = GetEnumerator();
                iterator.MoveNext();
                Remove(iterator.Current);
                // The device is disposed only after it has been detached and its remove events
                // have run.
                if (bDisposing && iterator.Current is IDisposable) {
                    (iterator.Current as IDisposable).Dispose();
                }
            }

            ModificationController.EndModification();

            ServiceProxy.Logging.AddEntry(string.Format("Removed all hardware devices from the corresponding list."), LoggingLevel.Level3);

        }

        public event DeviceEventHandler BeforeAddDeviceEventHandler;
        public event DeviceEventHandler OnAddDeviceEventHandler;
        public event DeviceEventHandler AfterAddDeviceEventHandler;
        public event DeviceEventHandler BeforeRemoveDeviceEventHandler;
        public event DeviceEventHandler OnRemoveDeviceEventHandler;
        public event DeviceEventHandler AfterRemoveDeviceEventHandler;

        #endregion

    }

}
