/*
 * Modal dialog for starting a new project: it lets the user pick device models and a
 * microcontroller. The constructor loads the available models and controller names from the shared
 * workspace and fills both list controls. After that, each list's change event updates the other
 * list and re-checks whether OK may be enabled. After ShowDialog returns OK, callers read Models
 * and SelectedController.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using FunctionLibrary;
using DORSAVEL.XCT.ASC.Logging;
using DORSAVEL.XCT.BLC.Project;
using DORSAVEL.XCT.GUI.Project.Controls;
using Solrolin.Framework.Services.ResourceService;
using Syncfusion.Windows.Forms;

namespace DORSAVEL.XCT.GUI.Project
{
    /// <summary>
    /// Introduces a new project.
    /// </summary>
    public class NewProjectForm : Form, INewProjectForm, IModelListAssignment
    {
        #region Construction and Destruction

        /// <summary>
        /// Constructor
        /// </summary>
        public NewProjectForm()
        {
            // InitializeComponent must run first, because InitializeCustom sets texts on the
            // controls it creates and subscribes to their events.
            InitializeComponent();

            // Do the custom initialization.
            InitializeCustom();

            // The workspace comes from WorkspaceProxy, which creates it on first access and reuses
            // it afterwards.
            IModel[] availableModels = WorkspaceProxy.Workspace.Models.ToArray();
            string[] controllers = WorkspaceProxy.Workspace.GetAllAvailableMicroControllers();

            // Initialize the device and controller lists
            m_pControllerListControl.InitializeControllerList(controllers);
            // The device list receives the controller names as well as the models, so it can
            // relate devices to controllers.
            m_pDeviceListControl.InitializeDeviceControllerList(availableModels, controllers);

            // register control for context sensitive help
            OnlineHelpLaunch.RegisterControl(this, OnlineHelpId);
        }

        /// <summary>
        /// Custom initialization.
        /// </summary>
        private void InitializeCustom()
        {
            try
            {
                // set dialog text
                this.Text = ServiceProxy.ResourceService.LoadString("Text.Dialog.NewProject.Caption");
                // OK starts disabled. Only UpdateButtonAppearance enables it, after a device or
                // controller change.
                m_pButtonOk.Enabled = false;

                m_pButtonOk.Text = ServiceProxy.ResourceService.LoadString("Text.Dialog.Button.OK");
                m_pButtonCancel.Text = ServiceProxy.ResourceService.LoadString("Text.Dialog.Button.Cancel");

                m_grpController.Text = ServiceProxy.ResourceService.LoadString("Text.Dialog.SelectController");

                // init events
                m_pDeviceListControl.OnChangeModelEventHandler += OnDeviceSelectionChanged;
                // With both subscriptions in place, a change in either list is forwarded to the
                // other and the OK state is recomputed.
                m_pControllerListControl.ControllerChanged += OnControllerChanged;
            }
            catch (Exception exc)
            {
                // A failure here is logged and not rethrown, so the dialog still opens. Any steps
                // after the failing one are skipped.
                ServiceProxy.Logging.AddEntry(exc);
            }
        }

        #endregion

        #region Public properties

        /// <summary>
        /// The models.
        /// </summary>
        public ICollection<IModel> Models
        {
            get
            {
                // Returns the device list's own collection, so the value always reflects the live
                // selection in that control.
                if (m_pDeviceListControl != null)
                {
                    return m_pDeviceListControl.Models;
                }
                return null;
            }
            // The setter ignores assigned values, because the selection is owned by the device
            // list control.
            set { }
        }

        public string SelectedController
        {
            // Passed through from the controller list. It can be null while no controller is
            // chosen.
            get { return m_pControllerListControl.SelectedController; }
        }

        #endregion

        #region Event handling

        /// <summary>
        /// Occurs when the Ok button has been clicked.
        /// </summary>
        private void OnButtonOkClick(object sender, EventArgs e)
        {
            // close form with ok result
            DialogResult = DialogResult.OK;
            // DialogResult is set before Close, so ShowDialog returns OK to the caller.
            Close();
        }

        /// <summary>
        /// Occurs when the cancel button has been clicked.
        /// </summary>
        private void OnButtonCancelClick(object sender, EventArgs e)
        {
            // close form with cancel result
            DialogResult = DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// Occurs when the device selection has been changed in the device list.
        /// </summary>
        private void OnDeviceSelectionChanged(object sender, EventArgs e)
        {
            try
            {
                // Hands the current device selection to the controller list before the OK state is
                // recomputed.
                m_pControllerListControl.SelectedDeviceModels = Models;
                UpdateButtonAppearance();
            }
            catch (Exception exc)
            {
                // Any failure while syncing is logged, and the dialog stays open.
                ServiceProxy.Logging.AddEntry(exc);
            }
        }

        /// <summary>
        /// Occurs when the controller selection has been changed in the controller list.
        /// </summary>
        private void OnControllerChanged(string controller)
        {
            // Tells the device list which controller is now selected. Unlike the device handler,
            // this one does not catch exceptions.
            m_pDeviceListControl.SetSelectedController(controller);
            UpdateButtonAppearance();
        }

        /// <summary>
        /// Updates the appearance of the ok and cancel buttons.
        /// </summary>
        private void UpdateButtonAppearance()
        {
            bool modelsSelected = Models.Count > 0;
            // The controller requirement is dropped when the controller list reports no controller
            // support. For example, with one model selected, no controller chosen and
            // ControllersSupported false, OK becomes enabled; with ControllersSupported true it
            // stays disabled.
            bool controller_selected = m_pControllerListControl.SelectedController != null ||
                                       !m_pControllerListControl.ControllersSupported;
            m_pButtonOk.Enabled = modelsSelected && controller_selected; // allow selection only if a model is selected
        }

        /// <summary>
        /// Occurs when the form is being displayed.
        /// </summary>
        private void OnShown(object sender, EventArgs e)
        {
            // set prompt to device list
            m_pDeviceListControl.Prompt = ServiceProxy.ResourceService.LoadString("Text.Dialog.NewProject.Prompt");
        }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Disposes the object.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only managed cleanup disposes the designer's components container; the base call
            // follows in both cases.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NewProjectForm));
            this.m_pPanelTop = new System.Windows.Forms.Panel();
            this.m_pDeviceListControl = new DORSAVEL.XCT.GUI.Project.DeviceListControl();
            this.m_pPanelBottom = new System.Windows.Forms.Panel();
            this.m_pButtonOk = new Syncfusion.Windows.Forms.ButtonAdv();
            this.m_pButtonCancel = new Syncfusion.Windows.Forms.ButtonAdv();
            this.m_pSaveFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.m_pPanelCenter = new System.Windows.Forms.Panel();
            this.m_pControllerListControl = new DORSAVEL.XCT.GUI.Project.Controls.ControllerListControl();
            this.m_grpController = new System.Windows.Forms.GroupBox();
            this.m_pPanelTop.SuspendLayout();
            this.m_pPanelBottom.SuspendLayout();
            this.m_pPanelCenter.SuspendLayout();
            this.m_grpController.SuspendLayout();
            this.SuspendLayout();
            //
            // panelTop
            //
            this.m_pPanelTop.Controls.Add(this.m_pDeviceListControl);
            this.m_pPanelTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.m_pPanelTop.Location = new System.Drawing.Point(0, 0);
            this.m_pPanelTop.Margin = new System.Windows.Forms.Padding(4);
            this.m_pPanelTop.Name = "m_pPanelTop";
            this.m_pPanelTop.Size = new System.Drawing.Size(789, 383);
            this.m_pPanelTop.TabIndex = 0;
            //
            // deviceListControl
            //
            this.m_pDeviceListControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_pDeviceListControl.Location = new System.Drawing.Point(0, 0);
            this.m_pDeviceListControl.Margin = new System.Windows.Forms.Padding(5);
            this.m_pDeviceListControl.Models = (System.Collections.Generic.ICollection<IModel>)resources.GetObject("m_pDeviceListControl.Models");
            this.m_pDeviceListControl.Name = "m_pDeviceListControl";
            this.m_pDeviceListControl.Size = new System.Drawing.Size(789, 383);
            this.m_pDeviceListControl.TabIndex = 0;
            //
            // panelBottom
            //
            this.m_pPanelBottom.Controls.Add(this.m_pButtonOk);
            this.m_pPanelBottom.Controls.Add(this.m_pButtonCancel);
            this.m_pPanelBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.m_pPanelBottom.Location = new System.Drawing.Point(0, 563);
            this.m_pPanelBottom.Margin = new System.Windows.Forms.Padding(4);
            this.m_pPanelBottom.Name = "m_pPanelBottom";
            this.m_pPanelBottom.Size = new System.Drawing.Size(789, 50);
            this.m_pPanelBottom.TabIndex = 1;
            //
            // buttonOk
            //
            this.m_pButtonOk.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.m_pButtonOk.BeforeTouchSize = new System.Drawing.Size(100, 28);
            this.m_pButtonOk.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.m_pButtonOk.IsBackStageButton = false;
            this.m_pButtonOk.Location = new System.Drawing.Point(565, 4);
            this.m_pButtonOk.Margin = new System.Windows.Forms.Padding(4);
            this.m_pButtonOk.Name = "m_pButtonOk";
            this.m_pButtonOk.Size = new System.Drawing.Size(100, 28);
            this.m_pButtonOk.TabIndex = 6;
            this.m_pButtonOk.Text = "OK";
            this.m_pButtonOk.UseVisualStyle = false;
            this.m_pButtonOk.Click += new System.EventHandler(this.OnButtonOkClick);
            //
            // buttonCancel
            //
            this.m_pButtonCancel.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.m_pButtonCancel.BeforeTouchSize = new System.Drawing.Size(100, 28);
            this.m_pButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_pButtonCancel.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.m_pButtonCancel.IsBackStageButton = false;
            this.m_pButtonCancel.Location = new System.Drawing.Point(673, 4);
            this.m_pButtonCancel.Margin = new System.Windows.Forms.Padding(4);
            this.m_pButtonCancel.Name = "m_pButtonCancel";
            this.m_pButtonCancel.Size = new System.Drawing.Size(100, 28);
            this.m_pButtonCancel.TabIndex = 7;
            this.m_pButtonCancel.Text = "Cancel";
            this.m_pButtonCancel.UseVisualStyle = false;
            this.m_pButtonCancel.Click += new System.EventHandler(this.OnButtonCancelClick);
            //
            // panelCenter
            //
            this.m_pPanelCenter.Controls.Add(this.m_grpController);
            this.m_pPanelCenter.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_pPanelCenter.Location = new System.Drawing.Point(0, 383);
            this.m_pPanelCenter.Name = "m_pPanelCenter";
            this.m_pPanelCenter.Size = new System.Drawing.Size(789, 180);
            this.m_pPanelCenter.TabIndex = 2;
            //
            // controllerListControl
            //
            this.m_pControllerListControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_pControllerListControl.Location = new System.Drawing.Point(3, 18);
            this.m_pControllerListControl.Name = "m_pControllerListControl";
            this.m_pControllerListControl.Size = new System.Drawing.Size(783, 159);
            this.m_pControllerListControl.TabIndex = 0;
            //
            // grpController
            //
            this.m_grpController.Controls.Add(this.m_pControllerListControl);
            this.m_grpController.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_grpController.Location = new System.Drawing.Point(0, 0);
            this.m_grpController.Name = "m_grpController";
            this.m_grpController.Size = new System.Drawing.Size(789, 180);
            this.m_grpController.TabIndex = 1;
            this.m_grpController.TabStop = false;
            this.m_grpController.Text = "Controller";
            //
            // NewProjectForm
            //
            this.AcceptButton = this.m_pButtonOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.m_pButtonCancel;
            this.ClientSize = new System.Drawing.Size(789, 613);
            this.Controls.Add(this.m_pPanelCenter);
            this.Controls.Add(this.m_pPanelTop);
            this.Controls.Add(this.m_pPanelBottom);
            this.Margin = new System.Windows.Forms.Padding(4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "NewProjectForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "New Project";
            this.Shown += new System.EventHandler(this.OnShown);
            this.m_pPanelTop.ResumeLayout(false);
            this.m_pPanelBottom.ResumeLayout(false);
            this.m_pPanelCenter.ResumeLayout(false);
            this.m_grpController.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        #region Implementation of INewProjectForm

        /// <summary>
        /// Shows the form.
        /// </summary>
        DialogResult INewProjectForm.ShowDialog()
        {
            // Explicit interface implementation that forwards to Form.ShowDialog, so callers that
            // hold only INewProjectForm get the same modal result.
            return ShowDialog();
        }

        #endregion

        /// <summary>
        /// Context-help key registered for this form in the constructor.
        /// </summary>
        private const string OnlineHelpId = "NewProject";

        private System.ComponentModel.IContainer components;
        private Panel m_pPanelTop;
        private Panel m_pPanelBottom;
        private ButtonAdv m_pButtonOk;
        private ButtonAdv m_pButtonCancel;
        private DeviceListControl m_pDeviceListControl;
        private SaveFileDialog m_pSaveFileDialog;
        private Panel m_pPanelCenter;
        private ControllerListControl m_pControllerListControl;
        private GroupBox m_grpController;
    }
}
