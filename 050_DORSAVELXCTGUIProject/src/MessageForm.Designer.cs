namespace DORSAVEL.XCT.GUI.Project
{
	partial class MessageForm
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if ( disposing && (components != null) )
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Vom Windows Form-Designer generierter Code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.m_pPanelTop = new System.Windows.Forms.Panel();
            this.m_pPanelButtons = new System.Windows.Forms.Panel();
            this.m_pDivider = new System.Windows.Forms.Label();
            this.m_pPanelOption = new System.Windows.Forms.Panel();
            this._cbOption = new System.Windows.Forms.CheckBox();
            this.m_pMessageControl = new DORSAVEL.XCT.GUI.Project.MessageControl();
            this.m_pButtonsControl = new DORSAVEL.XCT.GUI.Project.ButtonsControl();
            this.m_pPanelTop.SuspendLayout();
            this.m_pPanelButtons.SuspendLayout();
            this.m_pPanelOption.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_pPanelTop
            // 
            this.m_pPanelTop.BackColor = System.Drawing.SystemColors.Window;
            this.m_pPanelTop.Controls.Add(this.m_pMessageControl);
            this.m_pPanelTop.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_pPanelTop.Location = new System.Drawing.Point(0, 0);
            this.m_pPanelTop.Margin = new System.Windows.Forms.Padding(0);
            this.m_pPanelTop.Name = "m_pPanelTop";
            this.m_pPanelTop.Size = new System.Drawing.Size(492, 150);
            this.m_pPanelTop.TabIndex = 1;
            // 
            // m_pPanelButtons
            // 
            this.m_pPanelButtons.Controls.Add(this.m_pDivider);
            this.m_pPanelButtons.Controls.Add(this.m_pButtonsControl);
            this.m_pPanelButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.m_pPanelButtons.Location = new System.Drawing.Point(0, 177);
            this.m_pPanelButtons.Margin = new System.Windows.Forms.Padding(0);
            this.m_pPanelButtons.Name = "m_pPanelButtons";
            this.m_pPanelButtons.Size = new System.Drawing.Size(492, 45);
            this.m_pPanelButtons.TabIndex = 0;
            // 
            // m_pDivider
            // 
            this.m_pDivider.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.m_pDivider.Dock = System.Windows.Forms.DockStyle.Top;
            this.m_pDivider.Location = new System.Drawing.Point(0, 0);
            this.m_pDivider.Name = "m_pDivider";
            this.m_pDivider.Size = new System.Drawing.Size(492, 2);
            this.m_pDivider.TabIndex = 0;
            // 
            // m_pPanelOption
            // 
            this.m_pPanelOption.Controls.Add(this._cbOption);
            this.m_pPanelOption.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.m_pPanelOption.Location = new System.Drawing.Point(0, 150);
            this.m_pPanelOption.Name = "m_pPanelOption";
            this.m_pPanelOption.Size = new System.Drawing.Size(492, 27);
            this.m_pPanelOption.TabIndex = 2;
            // 
            // _cbOption
            // 
            this._cbOption.AutoSize = true;
            this._cbOption.Location = new System.Drawing.Point(153, 6);
            this._cbOption.Name = "_cbOption";
            this._cbOption.Size = new System.Drawing.Size(80, 17);
            this._cbOption.TabIndex = 0;
            this._cbOption.Text = "checkBox1";
            this._cbOption.UseVisualStyleBackColor = true;
            // 
            // m_pMessageControl
            // 
            this.m_pMessageControl.BackColor = System.Drawing.SystemColors.Window;
            this.m_pMessageControl.Caption = "";
            this.m_pMessageControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_pMessageControl.Image = null;
            this.m_pMessageControl.Location = new System.Drawing.Point(0, 0);
            this.m_pMessageControl.Message = "";
            this.m_pMessageControl.Name = "m_pMessageControl";
            this.m_pMessageControl.Size = new System.Drawing.Size(492, 150);
            this.m_pMessageControl.TabIndex = 0;
            // 
            // m_pButtonsControl
            // 
            this.m_pButtonsControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_pButtonsControl.Location = new System.Drawing.Point(0, 0);
            this.m_pButtonsControl.Name = "m_pButtonsControl";
            this.m_pButtonsControl.Size = new System.Drawing.Size(492, 45);
            this.m_pButtonsControl.TabIndex = 1;
            // 
            // MessageForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(492, 222);
            this.Controls.Add(this.m_pPanelTop);
            this.Controls.Add(this.m_pPanelOption);
            this.Controls.Add(this.m_pPanelButtons);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MessageForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.m_pPanelTop.ResumeLayout(false);
            this.m_pPanelButtons.ResumeLayout(false);
            this.m_pPanelOption.ResumeLayout(false);
            this.m_pPanelOption.PerformLayout();
            this.ResumeLayout(false);

		}
		#endregion

		private System.Windows.Forms.Panel m_pPanelTop;
		private System.Windows.Forms.Panel m_pPanelButtons;
        private MessageControl m_pMessageControl;
        private ButtonsControl m_pButtonsControl;
		private System.Windows.Forms.Label m_pDivider;
        private System.Windows.Forms.Panel m_pPanelOption;
        private System.Windows.Forms.CheckBox _cbOption;
	}
}
