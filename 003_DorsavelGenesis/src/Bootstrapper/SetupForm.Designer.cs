namespace DORSAVEL.GENESIS.Bootstrapper
{
    public partial class SetupForm
    {
        private System.ComponentModel.IContainer components;
        private WizardPageContainer wizardPageContainer;

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SetupForm));
            this.wizardPageContainer = new WizardPageContainer();
            this.SuspendLayout();

            // wizardPageContainer
            this.wizardPageContainer.AutoSize = true;
            this.wizardPageContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.wizardPageContainer.Location = new System.Drawing.Point(0, 0);
            this.wizardPageContainer.MinimumSize = new System.Drawing.Size(0, 538);
            this.wizardPageContainer.Name = "wizardPageContainer";
            this.wizardPageContainer.Size = new System.Drawing.Size(760, 538);
            this.wizardPageContainer.TabIndex = 0;
            this.wizardPageContainer.Load += new System.EventHandler(this.WizardPageContainer_Load);

            // SetupForm
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(760, 538);
            this.Controls.Add(this.wizardPageContainer);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
            this.Margin = new System.Windows.Forms.Padding(4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(780, 580);
            this.Name = "SetupForm";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Setup";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.SetupForm_FormClosing);
            this.Load += new System.EventHandler(this.SetupForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
