/*
 * Collects a project name and a file path for saving a project. The Browse button opens a
 * save-file dialog seeded with the current location, or the name when no location is entered, and
 * a chosen file is written back through FilePath. Setting FilePath also fills an empty project
 * name from the file name. OK and Cancel set DialogResult and close the form, after which the
 * caller reads FilePath and ProjectName. Failures while loading texts or browsing are logged
 * instead of being passed on.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.IO;

using DORSAVEL.XCT.BLC.Project;

namespace DORSAVEL.XCT.GUI.Project
{
   /// <summary>
   /// This form is shown when a user wants to save a project with a specific file path
   /// and project name.
   /// </summary>
   public class SaveProjectAsForm : Form, ISaveProjectAsForm, IFilePathAssignment, IProjectNameAssignment
   {
      #region Properties
      private System.ComponentModel.IContainer components;
      private Label m_pDivider;
      private Label m_pLabelLocation;
      private Label m_pLabelName;
      private Syncfusion.Windows.Forms.ButtonAdv m_pButtonBrowse;
      private TextBox m_pTextBoxLocation;
      private TextBox m_pTextBoxName;
      private Syncfusion.Windows.Forms.ButtonAdv m_pButtonOk;
      private Syncfusion.Windows.Forms.ButtonAdv m_pButtonCancel;
      private SaveFileDialog m_pSaveFileDialog;
      private TableLayoutPanel tableLayoutPanel1;
      #endregion

      #region Construction

      /// <summary>
      /// The constructor for the "Save As" dialog.  Handles initialization of the filepath and project name
      /// attributes.
      /// </summary>
      public SaveProjectAsForm()
         : base()
      {
         //
         // Required designer initialization.
         //
         InitializeComponent();
         InitializeCustom();
      }

      /// <summary>
      /// Replaces the designer texts with resource strings; if a lookup throws, the rest are
      /// skipped and the designer defaults stay in place.
      /// </summary>
      private void InitializeCustom()
      {
         try
         {
            // Set custom text, since the resource manager used by visual studio is screwed up.
            Text = ServiceProxy.ResourceService.LoadString("Text.Dialog.SaveProjectAs");
            m_pButtonOk.Text = ServiceProxy.ResourceService.LoadString("Text.Dialog.Button.OK");
            m_pButtonCancel.Text = ServiceProxy.ResourceService.LoadString("Text.Dialog.Button.Cancel");
            m_pButtonBrowse.Text = ServiceProxy.ResourceService.LoadString("Text.Dialog.Button.Browse");

            m_pLabelName.Text = ServiceProxy.ResourceService.LoadString("Text.Dialog.Project");
            m_pLabelLocation.Text = ServiceProxy.ResourceService.LoadString("Text.Dialog.Location");
         }
         catch (Exception ex)
         {
            ServiceProxy.Logging.AddEntry(ex);
         }
      }
      #endregion

      #region GUI event handlers

      private void m_pButtonBrowse_Click(object sender, EventArgs e)
      {
         try
         {
            m_pSaveFileDialog.CheckPathExists = true;
            // Prefers the full location so the dialog reopens where the user last pointed; falls
            // back to the bare project name.
            if (!String.IsNullOrEmpty(m_pTextBoxLocation.Text))
            {
               m_pSaveFileDialog.FileName = m_pTextBoxLocation.Text;
            }
            else
            {
               m_pSaveFileDialog.FileName = m_pTextBoxName.Text;
            }
            m_pSaveFileDialog.Title = ServiceProxy.ResourceService.LoadString("Text.Dialog.NewProject.Title");
            m_pSaveFileDialog.Filter = ServiceProxy.ResourceService.LoadString("Text.Dialog.Project.ExtensionFilter1");
            // Cancelling the file dialog leaves both text boxes untouched.
            if (m_pSaveFileDialog.ShowDialog() == DialogResult.OK)
            {
               // assign file path to this aggregation
               FilePath = m_pSaveFileDialog.FileName;
            }
         }
         catch (Exception ex)
         {
            ServiceProxy.Logging.AddEntry(ex);
         }
      }
      #endregion

      #region ISaveProjectAsForm Members

      /// <summary>
      /// Returns the new file path
      /// </summary>
      public String FilePath 
      {
         get { return m_pTextBoxLocation.Text; }
         set
         {
            // Null and empty both give an empty text box, and the name is then left alone.
            if (String.IsNullOrEmpty(value))
            {
               m_pTextBoxLocation.Text = "";
            }
            else
            {
               m_pTextBoxLocation.Text = value;
               // Only an empty name is filled, so a name the user typed is kept; for "Demo.proj"
               // the name becomes "Demo".
               if (String.IsNullOrEmpty(m_pTextBoxName.Text))
               {
                  m_pTextBoxName.Text = Path.GetFileNameWithoutExtension(value);
               }
            }
         }
      }

      /// <summary>
      /// Returns the new project name
      /// </summary>
      public String ProjectName
      {
         get { return m_pTextBoxName.Text; }
         set
         {
            // Null is turned into an empty string so the getter never returns null.
            if (String.IsNullOrEmpty(value))
            {
               m_pTextBoxName.Text = "";
            }
            else
            {
               m_pTextBoxName.Text = value;
            }
         }
      }

      /// <summary>
      /// Explicit interface member that forwards to Form.ShowDialog for callers using
      /// ISaveProjectAsForm.
      /// </summary>
      System.Windows.Forms.DialogResult ISaveProjectAsForm.ShowDialog()
      {
         return ShowDialog();
      }
      #endregion

      /// <summary>
      /// Sets the result before closing so ShowDialog returns OK to the caller.
      /// </summary>
      private void m_pButtonOk_Click(object sender, EventArgs e)
      {
         DialogResult = DialogResult.OK;
         Close();
      }

      private void m_pButtonCancel_Click(object sender, EventArgs e)
      {
         // The Cancel button also carries DialogResult.Cancel from the designer, so pressing
         // Escape gives the same result.
         DialogResult = DialogResult.Cancel;
         Close();
      }

      #region Dispose / Intializer

      /// <summary>
      /// Clean up any resources being used.
      /// </summary>
      protected override void Dispose(bool disposing)
      {
         if (disposing && (components != null))
         {
            components.Dispose();
         }
         base.Dispose(disposing);
      }

      /// <summary>
      /// Designer layout; the location box and Browse button share a two-column table whose first
      /// column takes all remaining width.
      /// </summary>
      private void InitializeComponent()
      {
            this.components = new System.ComponentModel.Container();
            this.m_pDivider = new System.Windows.Forms.Label();
            this.m_pLabelLocation = new System.Windows.Forms.Label();
            this.m_pLabelName = new System.Windows.Forms.Label();
            this.m_pButtonBrowse = new Syncfusion.Windows.Forms.ButtonAdv();
            this.m_pTextBoxLocation = new System.Windows.Forms.TextBox();
            this.m_pTextBoxName = new System.Windows.Forms.TextBox();
            this.m_pButtonOk = new Syncfusion.Windows.Forms.ButtonAdv();
            this.m_pButtonCancel = new Syncfusion.Windows.Forms.ButtonAdv();
            this.m_pSaveFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_pDivider
            // 
            this.m_pDivider.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.m_pDivider.Location = new System.Drawing.Point(12, 66);
            this.m_pDivider.Name = "m_pDivider";
            this.m_pDivider.Size = new System.Drawing.Size(568, 2);
            this.m_pDivider.TabIndex = 13;
            // 
            // m_pLabelLocation
            // 
            this.m_pLabelLocation.AutoSize = true;
            this.m_pLabelLocation.Location = new System.Drawing.Point(12, 41);
            this.m_pLabelLocation.Name = "m_pLabelLocation";
            this.m_pLabelLocation.Size = new System.Drawing.Size(51, 13);
            this.m_pLabelLocation.TabIndex = 2;
            this.m_pLabelLocation.Text = "Location:";
            // 
            // m_pLabelName
            // 
            this.m_pLabelName.AutoSize = true;
            this.m_pLabelName.Location = new System.Drawing.Point(12, 15);
            this.m_pLabelName.Name = "m_pLabelName";
            this.m_pLabelName.Size = new System.Drawing.Size(43, 13);
            this.m_pLabelName.TabIndex = 0;
            this.m_pLabelName.Text = "Project:";
            // 
            // m_pButtonBrowse
            // 
            this.m_pButtonBrowse.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.m_pButtonBrowse.Appearance = Syncfusion.Windows.Forms.ButtonAppearance.Office2000;
            this.m_pButtonBrowse.AutoSize = true;
            this.m_pButtonBrowse.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.m_pButtonBrowse.Location = new System.Drawing.Point(389, 3);
            this.m_pButtonBrowse.Name = "m_pButtonBrowse";
            this.m_pButtonBrowse.Size = new System.Drawing.Size(75, 20);
            this.m_pButtonBrowse.TabIndex = 4;
            this.m_pButtonBrowse.Text = "Browse ...";
            this.m_pButtonBrowse.UseVisualStyle = false;
            this.m_pButtonBrowse.Click += new System.EventHandler(this.m_pButtonBrowse_Click);
            // 
            // m_pTextBoxLocation
            // 
            this.m_pTextBoxLocation.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.m_pTextBoxLocation.Location = new System.Drawing.Point(3, 3);
            this.m_pTextBoxLocation.Name = "m_pTextBoxLocation";
            this.m_pTextBoxLocation.Size = new System.Drawing.Size(380, 20);
            this.m_pTextBoxLocation.TabIndex = 3;
            // 
            // m_pTextBoxName
            // 
            this.m_pTextBoxName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.m_pTextBoxName.Location = new System.Drawing.Point(113, 12);
            this.m_pTextBoxName.Name = "m_pTextBoxName";
            this.m_pTextBoxName.Size = new System.Drawing.Size(467, 20);
            this.m_pTextBoxName.TabIndex = 1;
            // 
            // m_pButtonOk
            // 
            this.m_pButtonOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.m_pButtonOk.Appearance = Syncfusion.Windows.Forms.ButtonAppearance.Office2000;
            this.m_pButtonOk.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.m_pButtonOk.Location = new System.Drawing.Point(424, 74);
            this.m_pButtonOk.Name = "m_pButtonOk";
            this.m_pButtonOk.Size = new System.Drawing.Size(75, 23);
            this.m_pButtonOk.TabIndex = 5;
            this.m_pButtonOk.Text = "OK";
            this.m_pButtonOk.UseVisualStyle = false;
            this.m_pButtonOk.Click += new System.EventHandler(this.m_pButtonOk_Click);
            // 
            // m_pButtonCancel
            // 
            this.m_pButtonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.m_pButtonCancel.Appearance = Syncfusion.Windows.Forms.ButtonAppearance.Office2000;
            this.m_pButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_pButtonCancel.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.m_pButtonCancel.Location = new System.Drawing.Point(505, 74);
            this.m_pButtonCancel.Name = "m_pButtonCancel";
            this.m_pButtonCancel.Size = new System.Drawing.Size(75, 23);
            this.m_pButtonCancel.TabIndex = 6;
            this.m_pButtonCancel.Text = "Cancel";
            this.m_pButtonCancel.UseVisualStyle = false;
            this.m_pButtonCancel.Click += new System.EventHandler(this.m_pButtonCancel_Click);
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.Controls.Add(this.m_pTextBoxLocation, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.m_pButtonBrowse, 1, 0);
            this.tableLayoutPanel1.Location = new System.Drawing.Point(113, 36);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 1;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(467, 26);
            this.tableLayoutPanel1.TabIndex = 14;
            // 
            // SaveProjectAsForm
            // 
            this.AcceptButton = this.m_pButtonOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.m_pButtonCancel;
            this.ClientSize = new System.Drawing.Size(593, 108);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Controls.Add(this.m_pDivider);
            this.Controls.Add(this.m_pLabelLocation);
            this.Controls.Add(this.m_pLabelName);
            this.Controls.Add(this.m_pTextBoxName);
            this.Controls.Add(this.m_pButtonOk);
            this.Controls.Add(this.m_pButtonCancel);
            this.Name = "SaveProjectAsForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Save Project As";
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

      }
      #endregion
   }
}
