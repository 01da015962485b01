/*
 * Lets the user choose where a model's data goes: a destination model, and either an existing
 * compatible project or a new one. The caller sets Models, Projects, ActiveConfiguration and
 * SelectedModel, then calls ShowDialog, which fills both list views from those values. The
 * selection handlers keep destinationModel and destinationProject in step with the lists. OK is
 * enabled only while both lists have a selection. Afterwards the caller reads DestinationModel,
 * DestinationProject, CreateCopy and IncludeDeviceSpecificOnly, where a null DestinationProject
 * means the new-project entry was chosen.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

using DORSAVEL.XCT.BLC.Project;
using DORSAVEL.XCT.BLC.Model;

namespace DORSAVEL.XCT.GUI.Project
{
   /// <summary>
   /// This form is shown when a user moves or copies a model data to a different model type (Code, Param, Defaults).
   /// </summary>
   public class MoveCopyAsForm : Form, IMoveCopyAsForm
   {
      /// <summary>
      /// Key passed to the online help launcher in the constructor, so help requests from this form
      /// open this topic.
      /// </summary>
      private const string OnlineHelpId = "MoveCopyConfigAs";

      #region Properties
      private System.ComponentModel.IContainer components;
      private GroupBox modelGroupBox;
      private ListView modelListView;
      private GroupBox projectGroupBox;
      private ListView projectListView;
      private CheckBox createCopyBox;
      private Button buttonOK;
      private Button buttonCancel;
      /// <summary>
      /// Filled by the caller before ShowDialog; both stay null until set, and a null list simply
      /// leaves its view empty.
      /// </summary>
      private ICollection<IModel> modelList = null;
      private ICollection<IProject> projectList = null;
      /// <summary>
      /// Source model data; ShowDialog pre-selects the list entry whose ModelData is this same
      /// reference.
      /// </summary>
      private IModelData selectedModel = null;
      private bool createCopyFlag = true;
      private bool deviceSpecificFlag = true;
      private ImageList smallTypeImages;
      /// <summary>
      /// Updated by the selection handlers; null whenever no model row is selected.
      /// </summary>
      private IModel destinationModel = null;
      /// <summary>
      /// Null either when nothing is selected or when the new-project entry, whose Tag is null, is
      /// selected.
      /// </summary>
      private IProject destinationProject = null;
      private IConfiguration activeConfig = null;
      private IProject activeProject = null;
      private CheckBox deviceSpecificBox;
      #endregion

      #region IMoveCopyAsForm Members

      /// <summary>
      /// Sets the list of models accessable in the current project(s).
      /// </summary>
      public ICollection<IModel> Models
      {
         set
         {
            modelList = value;
         }
      }

      /// <summary>
      /// Sets the current active Configuration.
      /// </summary>
      public IConfiguration ActiveConfiguration
      {
         set
         {
            activeConfig = value;
            // A null configuration leaves activeProject unchanged, and ShowDialog then adds no
            // project rows at all.
            if (value != null)
            {
#pragma warning disable
               // Kept so ShowDialog can leave the project that owns the active configuration out
               // of the destination list.
               activeProject = activeConfig.Project;
#pragma warning restore
            }
         }
      }

      /// <summary>
      /// Selects the default model based on the source model passed in.
      /// </summary>
      public IModelData SelectedModel 
      {
         set
         {
            selectedModel = value;
         }
      }
      
      /// <summary>
      /// Returns the model to be used for the move/copy destination.
      /// </summary>
      public IModel DestinationModel 
      {
         get
         {
            return destinationModel;
         }
      }

      /// <summary>
      /// Sets the list of compatible projects accessable.
      /// </summary>
      public ICollection<IProject> Projects 
      {
         set
         {
            projectList = value;
         }
      }

      /// <summary>
      /// Returns the project data to be used for the move/copy destination.
      /// </summary>
      public IProject DestinationProject 
      {
         get
         {
            return destinationProject;
         }
      }
      
      /// <summary>
      /// Specifies a value if a move or copy will be carried out.  Default is copy.
      /// </summary>
      public bool CreateCopy 
      {
         get
         {
            return createCopyFlag;
         }
         set
         {
            createCopyFlag = value;
         }
      }

      /// <summary>
      /// Sets and retrieves the selection state for the box used to limit the move/copy to device specific data.
      /// Default is true.
      /// </summary>
      public bool IncludeDeviceSpecificOnly 
      {
         get
         {
            return deviceSpecificFlag;
         }
         set
         {
            deviceSpecificFlag = value;
         }
      }
      #endregion

      #region Construction

      /// <summary>
      /// The constructor for the "Move/Copy as dialog.  Handles initialization of the attributes used to identify
      /// the source model and compatible destinations.
      /// </summary>
      public MoveCopyAsForm() : base()
      {

         //
         // Required designer initialization.
         //
         InitializeComponent();
         InitializeCustom();
         FunctionLibrary.OnlineHelpLaunch.RegisterControl(this, OnlineHelpId);
      }

      private void InitializeCustom()
      {
         // Set custom text, since the resource manager used by visual studio is screwed up.
         this.Text = ServiceProxy.ResourceService.LoadString("Text.Dialog.MoveCopy.Caption");
         modelGroupBox.Text = ServiceProxy.ResourceService.LoadString("Text.Dialog.MoveCopy.DestinationType");
         projectGroupBox.Text = ServiceProxy.ResourceService.LoadString("Text.Dialog.MoveCopy.DestinationProject");
         createCopyBox.Text = ServiceProxy.ResourceService.LoadString("Text.Dialog.MoveCopy.CreateCopy");
         deviceSpecificBox.Text = ServiceProxy.ResourceService.LoadString("Text.Dialog.MoveCopy.DeviceSpecificOnly");
      }
      #endregion

      #region GUI event handlers

      /// <summary>
      /// Updates the buttons according to the state of the current form.
      /// Buttons are deactivated if no target is selected.
      /// </summary>
      private void UpdateButtonAppearance()
      {
         // Both a destination type and a destination project, or the new-project entry, must be
         // picked before OK can be pressed.
         if ((modelListView.SelectedIndices.Count > 0) &&
             (projectListView.SelectedIndices.Count > 0))
         {
            buttonOK.Enabled = true;
         }
         else
         {
            buttonOK.Enabled = false;
         }
      }

      /// <summary>
      /// Shows the form with the previously specified options.
      /// </summary>
      public new System.Windows.Forms.DialogResult ShowDialog()
      {
         // Copies the stored flags into the boxes; the CheckedChanged handlers then write the same
         // values back.
         createCopyBox.Checked = createCopyFlag;
         deviceSpecificBox.Checked = deviceSpecificFlag;
         modelListView.Items.Clear();
         projectListView.Items.Clear();
         if (modelList != null)
         {
            int index = 0;
            foreach (IModel model in modelList)
            {
               ListViewItem item = modelListView.Items.Add(model.Name);
               // Image indexes 0, 1 and 2 match the form, folder and new-folder images registered
               // in InitializeComponent.
               item.ImageIndex = 0;
               item.Tag = model;
               // Reference comparison; index counts every row added, so it is the position of the
               // matching item.
               if (model.ModelData == selectedModel)
               {
                  modelListView.SelectedIndices.Add(index);
               }
               ++index;
            }
         }
         if ((activeConfig != null) && (projectList != null))
         {
            string microController;

#pragma warning disable
            microController = activeConfig.ConfigData.CurrentMicroController;
#pragma warning restore
            foreach(IProject project in projectList)
            {
               // A project is listed only if it is not the active one and its first configuration
               // has the same microcontroller as the active configuration.
               if( project != activeProject && 
                  project.Configurations[0].ConfigData.CurrentMicroController == microController)
               {
                  ListViewItem item = projectListView.Items.Add(GetDisplayText(project));
                  item.ImageIndex = 1;
                  item.Tag = project;
               }
            }
            // Always added last with a null Tag, so selecting it yields a null DestinationProject.
            ListViewItem newProject = projectListView.Items.Add(ServiceProxy.ResourceService.LoadString("Text.Dialog.MoveCopy.NewProject"));
            newProject.ImageIndex = 2;
            newProject.Tag = null;

            // select the first destination project by default
            projectListView.SelectedIndices.Add(0);
            // Set directly so DestinationProject is correct even if the selection event has not
            // updated it.
            destinationProject = projectListView.Items[0].Tag as IProject;
         }
         return base.ShowDialog();
      }

      /// <summary>
      /// Builds "Name (Id1, Id2)" from the project name and every configuration identifier; with
      /// identifiers A and B the separator is written only after A, giving "Name (A, B)".
      /// </summary>
      private string GetDisplayText(IProject project)
      {
         StringBuilder configNames = new StringBuilder();
         for(int index = 0; index < project.Configurations.Count; ++index)
         {
            IConfiguration config = project.Configurations[index];
            configNames.Append(config.Identifier);
            if(index < project.Configurations.Count -1)
               configNames.Append(", ");
         }
         return String.Format("{0} ({1})", project.Name, configNames.ToString());
      }

      private void OnModelSelectedIndexChanged(object sender, EventArgs e)
      {
         if (modelListView.SelectedIndices.Count > 0)
         {
            // MultiSelect is off, so the first selected item is the only one.
            destinationModel = modelListView.SelectedItems[0].Tag as IModel;
         }
         else
         {
            destinationModel = null;
         }
         UpdateButtonAppearance();
      }

      private void OnProjectSelectedIndexChanged(object sender, EventArgs e)
      {
         if (projectListView.SelectedIndices.Count > 0)
         {
            destinationProject = projectListView.SelectedItems[0].Tag as IProject;
         }
         else
         {
            destinationProject = null;
         }
         UpdateButtonAppearance();
      }

      private void OnCreateCopyCheckedChanged(object sender, EventArgs e)
      {
         createCopyFlag = createCopyBox.Checked;
      }

      private void OnDeviceSpecificCheckedChanged(object sender, EventArgs e)
      {
         deviceSpecificFlag = deviceSpecificBox.Checked;
      }
      #endregion

      #region Dispose / Intializer

      /// <summary>
      /// Clean up any resources being used.
      /// </summary>
      protected override void Dispose(bool disposing)
      {
         // The container owns the image list, so disposing it here releases the images too.
         if (disposing && (components != null))
         {
            components.Dispose();
         }
         base.Dispose(disposing);
      }

      /// <summary>
      /// Designer layout; the texts set here are replaced by InitializeCustom straight after.
      /// </summary>
      private void InitializeComponent()
      {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MoveCopyAsForm));
            this.modelGroupBox = new System.Windows.Forms.GroupBox();
            this.modelListView = new System.Windows.Forms.ListView();
            this.smallTypeImages = new System.Windows.Forms.ImageList(this.components);
            this.projectGroupBox = new System.Windows.Forms.GroupBox();
            this.projectListView = new System.Windows.Forms.ListView();
            this.createCopyBox = new System.Windows.Forms.CheckBox();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.deviceSpecificBox = new System.Windows.Forms.CheckBox();
            this.modelGroupBox.SuspendLayout();
            this.projectGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // modelGroupBox
            // 
            this.modelGroupBox.Controls.Add(this.modelListView);
            this.modelGroupBox.Dock = System.Windows.Forms.DockStyle.Top;
            this.modelGroupBox.Location = new System.Drawing.Point(0, 0);
            this.modelGroupBox.Name = "modelGroupBox";
            this.modelGroupBox.Size = new System.Drawing.Size(603, 164);
            this.modelGroupBox.TabIndex = 0;
            this.modelGroupBox.TabStop = false;
            this.modelGroupBox.Text = "Destination Type";
            // 
            // modelListView
            // 
            this.modelListView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.modelListView.HideSelection = false;
            this.modelListView.Location = new System.Drawing.Point(3, 16);
            this.modelListView.MultiSelect = false;
            this.modelListView.Name = "modelListView";
            this.modelListView.Size = new System.Drawing.Size(597, 145);
            this.modelListView.SmallImageList = this.smallTypeImages;
            this.modelListView.TabIndex = 0;
            this.modelListView.UseCompatibleStateImageBehavior = false;
            this.modelListView.View = System.Windows.Forms.View.List;
            this.modelListView.SelectedIndexChanged += new System.EventHandler(this.OnModelSelectedIndexChanged);
            // 
            // smallTypeImages
            // 
            this.smallTypeImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("smallTypeImages.ImageStream")));
            this.smallTypeImages.TransparentColor = System.Drawing.Color.Transparent;
            this.smallTypeImages.Images.SetKeyName(0, "form_blue.png");
            this.smallTypeImages.Images.SetKeyName(1, "folder.png");
            this.smallTypeImages.Images.SetKeyName(2, "folder_new.png");
            // 
            // projectGroupBox
            // 
            this.projectGroupBox.Controls.Add(this.projectListView);
            this.projectGroupBox.Dock = System.Windows.Forms.DockStyle.Top;
            this.projectGroupBox.Location = new System.Drawing.Point(0, 164);
            this.projectGroupBox.Name = "projectGroupBox";
            this.projectGroupBox.Size = new System.Drawing.Size(603, 164);
            this.projectGroupBox.TabIndex = 1;
            this.projectGroupBox.TabStop = false;
            this.projectGroupBox.Text = "Destination Project";
            // 
            // projectListView
            // 
            this.projectListView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.projectListView.HideSelection = false;
            this.projectListView.Location = new System.Drawing.Point(3, 16);
            this.projectListView.MultiSelect = false;
            this.projectListView.Name = "projectListView";
            this.projectListView.Size = new System.Drawing.Size(597, 145);
            this.projectListView.SmallImageList = this.smallTypeImages;
            this.projectListView.TabIndex = 0;
            this.projectListView.UseCompatibleStateImageBehavior = false;
            this.projectListView.View = System.Windows.Forms.View.List;
            this.projectListView.SelectedIndexChanged += new System.EventHandler(this.OnProjectSelectedIndexChanged);
            // 
            // createCopyBox
            // 
            this.createCopyBox.AutoSize = true;
            this.createCopyBox.Location = new System.Drawing.Point(3, 334);
            this.createCopyBox.Name = "createCopyBox";
            this.createCopyBox.Size = new System.Drawing.Size(93, 17);
            this.createCopyBox.TabIndex = 2;
            this.createCopyBox.Text = "Create a Copy";
            this.createCopyBox.UseVisualStyleBackColor = true;
            this.createCopyBox.CheckedChanged += new System.EventHandler(this.OnCreateCopyCheckedChanged);
            // 
            // buttonOK
            // 
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Location = new System.Drawing.Point(215, 383);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.TabIndex = 3;
            this.buttonOK.Text = "OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(296, 383);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 4;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // deviceSpecificBox
            // 
            this.deviceSpecificBox.AutoSize = true;
            this.deviceSpecificBox.Location = new System.Drawing.Point(3, 357);
            this.deviceSpecificBox.Name = "deviceSpecificBox";
            this.deviceSpecificBox.Size = new System.Drawing.Size(147, 17);
            this.deviceSpecificBox.TabIndex = 5;
            this.deviceSpecificBox.Text = "Device Specific data only";
            this.deviceSpecificBox.UseVisualStyleBackColor = true;
            this.deviceSpecificBox.CheckedChanged += new System.EventHandler(this.OnDeviceSpecificCheckedChanged);
            // 
            // MoveCopyAsForm
            // 
            this.AcceptButton = this.buttonOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(603, 423);
            this.Controls.Add(this.deviceSpecificBox);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.createCopyBox);
            this.Controls.Add(this.projectGroupBox);
            this.Controls.Add(this.modelGroupBox);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MoveCopyAsForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "MoveCopyAsForm";
            this.modelGroupBox.ResumeLayout(false);
            this.projectGroupBox.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

      }
      #endregion
   }
}
