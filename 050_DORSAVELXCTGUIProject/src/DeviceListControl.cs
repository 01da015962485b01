/*
 * A checkable list of device models in which checking models greys out others that do not fit the
 * current selection. FillDeviceListView builds one item per model whose controllers fit the
 * project's first configuration, UpdateList restores checks from m_pSelectedModels, and
 * UpdateItemVisibility enables or disables each unchecked item. User checks pass through
 * OnItemCheck, which refuses greyed items, and OnItemChecked, which updates m_pSelectedModels,
 * reruns the filtering and raises OnChangeModelEventHandler. The blockEvents flag keeps
 * programmatic check changes out of these handlers.
 */
using DORSAVEL.XCT.BLC.Project;
using FunctionLibrary;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace DORSAVEL.XCT.GUI.Project
{
    public partial class DeviceListControl : UserControl, IDeviceListControl, IModelListAssignment
    {
        #region State
        /// <summary>
        /// Selected models, shared with callers through Models; OnItemChecked adds and removes
        /// entries, so it must be a modifiable list before the user checks anything.
        /// </summary>
        protected IList<IModel> m_pSelectedModels;
        protected IProject m_pProject;

        private IModel[] _availableModels;

        /// <summary>
        /// Items that UpdateItemVisibility greyed out; OnItemCheck refuses a check on any item in
        /// this list.
        /// </summary>
        private List<ListViewItem> disabledItems = new List<ListViewItem>();

        private List<ListViewItem> checkedItems = new List<ListViewItem>();

        /// <summary>
        /// Set while code changes Checked itself so OnItemCheck and OnItemChecked return at once
        /// instead of treating the change as a user action.
        /// </summary>
        private bool blockEvents = false;

        /// <summary>
        /// Fallback model list that CheckAvailableModels uses when AvailableModels was never set.
        /// </summary>
        private IModel[] _allExistingDevices = null;

        /// <summary>
        /// Seed set for the Intersection built at the start of UpdateItemVisibility.
        /// </summary>
        private string[] _allExistingControllers = null;

        /// <summary>
        /// Controller chosen in the UI; null means no controller filter is applied.
        /// </summary>
        private string _selectedController;

        private MlEcuDeviceSelectionInfo _mlEcuSelectionInfo = new MlEcuDeviceSelectionInfo();
        #endregion

        public event EventHandler OnChangeModelEventHandler;

        #region Construction

        public DeviceListControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Initialize list of existing devices supporting given microcontrollers
        /// </summary>
        public void InitializeDeviceControllerList(IModel[] devices, string[] controllers)
        {
            _allExistingDevices = devices;
            _allExistingControllers = controllers;

            // Replaces any earlier selection with a new empty list that OnItemChecked then fills.
            m_pSelectedModels = new List<IModel>();

            m_pListView.Items.Clear();
            FillDeviceListView();
        }

        /// <summary>
        /// Update list view
        /// </summary>
        public void UpdateList()
        {
            // Rebuilding creates new ListViewItem objects, so check states and checkedItems are
            // rebuilt from m_pSelectedModels below.
            FillDeviceListView();
            checkedItems.Clear();
            if (m_pSelectedModels != null)
            {
                // Checking items here would otherwise reach OnItemChecked and add each model to
                // m_pSelectedModels a second time.
                blockEvents = true;
                foreach (ListViewItem item in m_pListView.Items)
                {
                    if (m_pSelectedModels.Contains(item.Tag as IModel))
                    {
                        item.Checked = true;
                        checkedItems.Add(item);
                    }
                }
                blockEvents = false;
                _mlEcuSelectionInfo.ApplySelectedDevices(m_pSelectedModels);
            }
            // Runs after the checks are restored because filtering reads the checked items and
            // skips them.
            UpdateItemVisibility();
        }

        /// <summary>
        /// Sets the configuration models belongs to
        /// </summary>
        public IProject Project
        {
            set
            {
                m_pProject = value;
            }
        }

        /// <summary>
        /// Sets the available models (available models are a subset of all models in configuration)
        /// </summary>
        public IModel[] AvailableModels
        {
            set
            {
                _availableModels = value;
            }
        }

        /// <summary>
        /// Selects a controller from UI to notify filtering
        /// </summary>
        public void SetSelectedController(string controller)
        {
            _selectedController = controller;
            UpdateItemVisibility();
        }

        /// <summary>
        /// Descriptive text displayed above the list of available models
        /// </summary>
        public string Prompt
        {
            set
            {
                m_pLabelModels.Text = value;
            }
        }
        #endregion

        private void SetItemEnabled(ListViewItem item, bool enabled)
        {
            if (enabled)
            {
                // Index 0 of the small image list is form_blue.png and index 1 form_gray.png; icon
                // and colour show whether the item can be checked.
                disabledItems.Remove(item);
                item.ForeColor = System.Drawing.Color.Black;
                item.ImageIndex = 0;
            }
            else
            {
                if (!disabledItems.Contains(item))
                {
                    disabledItems.Add(item);
                }

                // Unchecks without letting OnItemChecked change the selection or start filtering
                // again.
                blockEvents = true;
                item.Checked = false;
                blockEvents = false;

                item.ImageIndex = 1;
                item.ForeColor = System.Drawing.Color.LightGray;
            }
        }

        #region Visibility
        private void UpdateItemVisibility()
        {
            Intersection<string> intersection = new Intersection<string>(_allExistingControllers);

            // collect all supported controllers of checked models
            foreach (ListViewItem item in m_pListView.CheckedItems)
            {
                IModel model = item.Tag as IModel;
                intersection.AddList(model.ModelData.SupportedMicroControllers);
            }

            // disable items with no intersections in controllers and from other than the selected controller (if one is selected)
            foreach (ListViewItem item in m_pListView.Items)
            {
                // skip checked items
                if (item.Checked)
                {
                    continue;
                }

                IModel itemModel = item.Tag as IModel;
                bool hasNonEmptyIntersectionWithOtherSelectedModels =
                    intersection.HasNonEmptyIntersectionWith(itemModel.ModelData.SupportedMicroControllers);
                bool supportsSelectedController = _selectedController == null || System.Linq.Enumerable.Contains(itemModel.ModelData.SupportedMicroControllers, _selectedController);

                bool mlEcuInfoMatches = _mlEcuSelectionInfo.ModelMatches(itemModel);

                // All three tests must pass. Example: with _selectedController null,
                // supportsSelectedController is true for every item; once it names a controller
                // missing from an item's SupportedMicroControllers, that item is disabled even if
                // its controllers overlap the checked models' and the ML ECU info matches.
                if (hasNonEmptyIntersectionWithOtherSelectedModels && supportsSelectedController && mlEcuInfoMatches)
                {
                    SetItemEnabled(item, true);
                }
                else
                {
                    SetItemEnabled(item, false);
                }
            }
        }
        #endregion

        #region current view

        private void FillDeviceListView()
        {
            // fill m_pListView
            m_pListView.Items.Clear();

            // reset state
            _mlEcuSelectionInfo.Reset();

            // Both stay null without a project; the condition below then short-circuits on
            // m_pProject == null and lists every available model.
            Intersection<string> intersection = null;
            string projectCpuType = null;
            if (m_pProject != null)
            {
                // Only the project's first configuration is consulted, both for its controllers
                // and for its current CPU.
                intersection = new Intersection<string>(m_pProject.Configurations[0].ModelData.SupportedMicroControllers);
                projectCpuType = m_pProject.Configurations[0].ConfigData.CurrentMicroController;
            }

            // fall back to all existing devices if no available models are set
            CheckAvailableModels();

            // insert all models with sufficient microcontroller support
            foreach (IModel model in _availableModels)
            {
                if (m_pProject == null
                    || (intersection.HasNonEmptyIntersectionWith(model.ModelData.SupportedMicroControllers)
                        && ProjectCpuSupported(projectCpuType, model)))
                {
                    ListViewItem item = new ListViewItem();
                    item.Tag = model;
                    item.Text = model.Name;
                    item.ImageIndex = 0;              // blue bitmap
                    item.StateImageIndex = 0;
                    m_pListView.Items.Add(item);
                }
            }

        }

        /// <summary>
        /// With no current CPU, only models that list no controllers pass; otherwise the CPU must
        /// be in the model's list. Example: a model supporting only "A" fails for a null CPU and
        /// passes for "A".
        /// </summary>
        private static bool ProjectCpuSupported(string activeCpuType, IModel model)
        {
            var supported = model.ModelData.SupportedMicroControllers;
            if (activeCpuType == null)
                return supported.Length == 0;
            List<string> supportedList = new List<string>(supported);
            return supportedList.Contains(activeCpuType);
        }

        private void CheckAvailableModels()
        {
            // Writes the fallback into _availableModels, so it stays in use on later fills until
            // AvailableModels is assigned again.
            _availableModels = _availableModels ?? _allExistingDevices;
        }

        #endregion

        #region IModelListAssignment Members
        public System.Collections.Generic.ICollection<IModel> Models
        {
            get
            {
                return m_pSelectedModels;
            }
            set
            {
                // A collection that is not an IList<IModel> becomes null here, and UpdateList then
                // restores no checks.
                m_pSelectedModels = value as IList<IModel>;
            }
        }
        #endregion

        #region UI events

        private void OnViewSymbolsClick(object sender, EventArgs e)
        {
            m_pListView.View = View.LargeIcon;
        }

        /// <summary>
        /// Raised before the check state changes; forcing NewValue to Unchecked rejects a user
        /// check on a greyed-out item.
        /// </summary>
        private void OnItemCheck(object sender, ItemCheckEventArgs e)
        {
            if (blockEvents)
            {
                return;
            }

            ListViewItem item = m_pListView.Items[e.Index];

            // abort, if item cannot be checked
            if (disabledItems.Contains(item))
            {
                e.NewValue = CheckState.Unchecked;
            }
        }

        private void OnItemChecked(object sender, ItemCheckedEventArgs e)
        {
            if (blockEvents)
            {
                return;
            }

            // Held for the whole handler so check changes made during filtering do not re-enter
            // it; the finally block clears it even when an exception is logged.
            blockEvents = true;

            try
            {
                IModel model = e.Item.Tag as IModel;

                if (e.Item.Checked)
                {
                    checkedItems.Add(e.Item);
                    m_pSelectedModels.Add(model);
                }
                else
                {
                    checkedItems.Remove(e.Item);
                    m_pSelectedModels.Remove(model);
                }

                // update ML ECU info
                _mlEcuSelectionInfo.ApplySelectedDevices(m_pSelectedModels);

                // refresh list view items by disabling all non matching devices
                UpdateItemVisibility();

                // ApplySelectedDevices runs before UpdateItemVisibility because filtering calls
                // ModelMatches on that info; the event is raised last so subscribers see both the
                // new selection and the new enabled states.
                if (OnChangeModelEventHandler != null)
                {
                    OnChangeModelEventHandler(this, new EventArgs());
                }
            }
            catch (Exception ex)
            {
                ServiceProxy.Logging.AddEntry(ex);
            }
            finally
            {
                blockEvents = false;
            }
        }

        private void OnSelectedIndexChanged(object sender, EventArgs e)
        {
            // only react if exactly one item is currently selected
            if (m_pListView.SelectedItems.Count == 1)
            {
                ListViewItem item = m_pListView.SelectedItems[0];
                // Clicking a row toggles its checkbox and clears the selection. The toggle goes
                // through OnItemCheck and OnItemChecked, so a disabled item stays unchecked, and
                // the deselection raises this event again with no item selected, which ends there.
                if (item.Selected)
                {
                    // toggle the check state instead of selecting
                    item.Checked = !item.Checked;
                    item.Selected = false;
                }
            }
        }
        #endregion

    }
}
