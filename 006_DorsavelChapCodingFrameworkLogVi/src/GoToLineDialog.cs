/*
 * A modal dialog that asks for a line number: the NumericUpDown is limited to 0 through the given
 * last line, and both the label and the Line property follow that range.
 */
using System;
using System.Windows.Forms;

namespace Dorsavel.Chap.CodingFramework.LogViewerGui
{
    /// <summary>
    /// Asks for a line number from 0 to the given last line.
    /// </summary>
    public class GoToLineDialog : Form
    {
        private Label lblLine;
        private NumericUpDown nUDLine;
        private Button btnOK;
        private Button btnCancel;

        public GoToLineDialog(int maxLine)
        {
            InitializeComponent();
            // A negative maxLine becomes 0, leaving 0 as the only choice.
            nUDLine.Maximum = Math.Max(0, maxLine);
            lblLine.Text = string.Format("Line number (0 - {0}):", nUDLine.Maximum);
        }

        /// <summary>
        /// The chosen line number.
        /// </summary>
        public int Line
        {
            get { return (int)nUDLine.Value; }
            // Clamps because NumericUpDown throws outside Minimum..Maximum; e.g. with a maximum of
            // 50, setting 80 gives 50.
            set { nUDLine.Value = Math.Max(nUDLine.Minimum, Math.Min(nUDLine.Maximum, value)); }
        }

        private void InitializeComponent()
        {
            this.lblLine = new System.Windows.Forms.Label();
            this.nUDLine = new System.Windows.Forms.NumericUpDown();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.nUDLine)).BeginInit();
            this.SuspendLayout();
            //
            // lblLine
            //
            this.lblLine.AutoSize = true;
            this.lblLine.Location = new System.Drawing.Point(12, 15);
            this.lblLine.Name = "lblLine";
            this.lblLine.TabIndex = 0;
            //
            // nUDLine
            //
            this.nUDLine.Location = new System.Drawing.Point(15, 38);
            this.nUDLine.Name = "nUDLine";
            this.nUDLine.Size = new System.Drawing.Size(250, 20);
            this.nUDLine.TabIndex = 1;
            //
            // btnOK
            //
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(109, 70);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 2;
            this.btnOK.Text = "OK";
            //
            // btnCancel
            //
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(190, 70);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "Cancel";
            //
            // GoToLineDialog
            //
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(280, 105);
            this.Controls.Add(this.lblLine);
            this.Controls.Add(this.nUDLine);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "GoToLineDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Go To Line";
            ((System.ComponentModel.ISupportInitialize)(this.nUDLine)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
