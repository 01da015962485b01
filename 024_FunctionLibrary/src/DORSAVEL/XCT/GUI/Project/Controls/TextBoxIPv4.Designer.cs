namespace DORSAVEL.XCT.GUI.Project.Controls
{
    partial class TextBoxIPv4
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
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.m_pTextBoxAddress4 = new System.Windows.Forms.TextBox();
            this.m_pTextBoxAddress3 = new System.Windows.Forms.TextBox();
            this.m_pTextBoxAddress2 = new System.Windows.Forms.TextBox();
            this.m_pTextBoxAddress1 = new System.Windows.Forms.TextBox();
            this.m_pLabelDot3 = new System.Windows.Forms.Label();
            this.m_pLabelDot2 = new System.Windows.Forms.Label();
            this.m_pLabelDot1 = new System.Windows.Forms.Label();
            this.m_pErrorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.m_pErrorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // m_pTextBoxAddress4
            // 
            this.m_pTextBoxAddress4.Location = new System.Drawing.Point(123, 3);
            this.m_pTextBoxAddress4.MaxLength = 3;
            this.m_pTextBoxAddress4.Name = "m_pTextBoxAddress4";
            this.m_pTextBoxAddress4.Size = new System.Drawing.Size(35, 20);
            this.m_pTextBoxAddress4.TabIndex = 11;
            this.m_pTextBoxAddress4.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.m_pTextBoxAddress4.WordWrap = false;
            this.m_pTextBoxAddress4.TextChanged += new System.EventHandler(this.OnTextChanged);
            this.m_pTextBoxAddress4.KeyUp += new System.Windows.Forms.KeyEventHandler(this.OnKeyUp);
            this.m_pTextBoxAddress4.Leave += new System.EventHandler(this.OnLeave);
            this.m_pTextBoxAddress4.Validating += new System.ComponentModel.CancelEventHandler(this.OnValidating);
            this.m_pTextBoxAddress4.Validated += new System.EventHandler(this.OnValidated);
            // 
            // m_pTextBoxAddress3
            // 
            this.m_pTextBoxAddress3.Location = new System.Drawing.Point(82, 3);
            this.m_pTextBoxAddress3.MaxLength = 3;
            this.m_pTextBoxAddress3.Name = "m_pTextBoxAddress3";
            this.m_pTextBoxAddress3.Size = new System.Drawing.Size(35, 20);
            this.m_pTextBoxAddress3.TabIndex = 10;
            this.m_pTextBoxAddress3.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.m_pTextBoxAddress3.WordWrap = false;
            this.m_pTextBoxAddress3.TextChanged += new System.EventHandler(this.OnTextChanged);
            this.m_pTextBoxAddress3.KeyUp += new System.Windows.Forms.KeyEventHandler(this.OnKeyUp);
            this.m_pTextBoxAddress3.Leave += new System.EventHandler(this.OnLeave);
            this.m_pTextBoxAddress3.Validating += new System.ComponentModel.CancelEventHandler(this.OnValidating);
            this.m_pTextBoxAddress3.Validated += new System.EventHandler(this.OnValidated);
            // 
            // m_pTextBoxAddress2
            // 
            this.m_pTextBoxAddress2.Location = new System.Drawing.Point(41, 3);
            this.m_pTextBoxAddress2.MaxLength = 3;
            this.m_pTextBoxAddress2.Name = "m_pTextBoxAddress2";
            this.m_pTextBoxAddress2.Size = new System.Drawing.Size(35, 20);
            this.m_pTextBoxAddress2.TabIndex = 9;
            this.m_pTextBoxAddress2.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.m_pTextBoxAddress2.WordWrap = false;
            this.m_pTextBoxAddress2.TextChanged += new System.EventHandler(this.OnTextChanged);
            this.m_pTextBoxAddress2.KeyUp += new System.Windows.Forms.KeyEventHandler(this.OnKeyUp);
            this.m_pTextBoxAddress2.Leave += new System.EventHandler(this.OnLeave);
            this.m_pTextBoxAddress2.Validating += new System.ComponentModel.CancelEventHandler(this.OnValidating);
            this.m_pTextBoxAddress2.Validated += new System.EventHandler(this.OnValidated);
            // 
            // m_pTextBoxAddress1
            // 
            this.m_pTextBoxAddress1.Location = new System.Drawing.Point(0, 3);
            this.m_pTextBoxAddress1.MaxLength = 3;
            this.m_pTextBoxAddress1.Name = "m_pTextBoxAddress1";
            this.m_pTextBoxAddress1.Size = new System.Drawing.Size(35, 20);
            this.m_pTextBoxAddress1.TabIndex = 7;
            this.m_pTextBoxAddress1.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.m_pTextBoxAddress1.WordWrap = false;
            this.m_pTextBoxAddress1.TextChanged += new System.EventHandler(this.OnTextChanged);
            this.m_pTextBoxAddress1.KeyUp += new System.Windows.Forms.KeyEventHandler(this.OnKeyUp);
            this.m_pTextBoxAddress1.Leave += new System.EventHandler(this.OnLeave);
            this.m_pTextBoxAddress1.Validating += new System.ComponentModel.CancelEventHandler(this.OnValidating);
            this.m_pTextBoxAddress1.Validated += new System.EventHandler(this.OnValidated);
            // 
            // m_pLabelDot3
            // 
            this.m_pLabelDot3.AutoSize = true;
            this.m_pLabelDot3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_pLabelDot3.Location = new System.Drawing.Point(115, 3);
            this.m_pLabelDot3.Name = "m_pLabelDot3";
            this.m_pLabelDot3.Size = new System.Drawing.Size(11, 13);
            this.m_pLabelDot3.TabIndex = 10;
            this.m_pLabelDot3.Text = ".";
            // 
            // m_pLabelDot2
            // 
            this.m_pLabelDot2.AutoSize = true;
            this.m_pLabelDot2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_pLabelDot2.Location = new System.Drawing.Point(74, 3);
            this.m_pLabelDot2.Name = "m_pLabelDot2";
            this.m_pLabelDot2.Size = new System.Drawing.Size(11, 13);
            this.m_pLabelDot2.TabIndex = 9;
            this.m_pLabelDot2.Text = ".";
            // 
            // m_pLabelDot1
            // 
            this.m_pLabelDot1.AutoSize = true;
            this.m_pLabelDot1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_pLabelDot1.Location = new System.Drawing.Point(33, 3);
            this.m_pLabelDot1.Name = "m_pLabelDot1";
            this.m_pLabelDot1.Size = new System.Drawing.Size(11, 13);
            this.m_pLabelDot1.TabIndex = 8;
            this.m_pLabelDot1.Text = ".";
            // 
            // m_pErrorProvider
            // 
            this.m_pErrorProvider.ContainerControl = this;
            // 
            // TextBoxIPv4
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_pTextBoxAddress4);
            this.Controls.Add(this.m_pTextBoxAddress3);
            this.Controls.Add(this.m_pTextBoxAddress2);
            this.Controls.Add(this.m_pTextBoxAddress1);
            this.Controls.Add(this.m_pLabelDot1);
            this.Controls.Add(this.m_pLabelDot2);
            this.Controls.Add(this.m_pLabelDot3);
            this.MaximumSize = new System.Drawing.Size(164, 26);
            this.MinimumSize = new System.Drawing.Size(164, 20);
            this.Name = "TextBoxIPv4";
            this.Size = new System.Drawing.Size(164, 23);
            ((System.ComponentModel.ISupportInitialize)(this.m_pErrorProvider)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.TextBox m_pTextBoxAddress4;
        private System.Windows.Forms.TextBox m_pTextBoxAddress3;
        private System.Windows.Forms.TextBox m_pTextBoxAddress2;
        private System.Windows.Forms.TextBox m_pTextBoxAddress1;
        private System.Windows.Forms.Label m_pLabelDot3;
        private System.Windows.Forms.Label m_pLabelDot2;
        private System.Windows.Forms.Label m_pLabelDot1;
        private System.Windows.Forms.ErrorProvider m_pErrorProvider;
    }
}
