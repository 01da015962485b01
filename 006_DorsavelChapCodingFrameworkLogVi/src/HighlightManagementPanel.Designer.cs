namespace Dorsavel.Chap.CodingFramework.LogViewerGui
{
    partial class HighlightManagementPanel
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
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnAddHighlight = new System.Windows.Forms.Button();
            this.pnlHighlightsScroller = new System.Windows.Forms.Panel();
            this.pnlHighlights = new System.Windows.Forms.TableLayoutPanel();
            this.pnlHighlightsScroller.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnAddHighlight
            // 
            this.btnAddHighlight.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnAddHighlight.Location = new System.Drawing.Point(564, 116);
            this.btnAddHighlight.Name = "btnAddHighlight";
            this.btnAddHighlight.Size = new System.Drawing.Size(98, 23);
            this.btnAddHighlight.TabIndex = 0;
            this.btnAddHighlight.Text = "&Add Highlight";
            this.btnAddHighlight.UseVisualStyleBackColor = true;
            this.btnAddHighlight.Click += new System.EventHandler(this.btnAddHighlight_Click);
            // 
            // pnlHighlightsScroller
            // 
            this.pnlHighlightsScroller.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlHighlightsScroller.AutoScroll = true;
            this.pnlHighlightsScroller.Controls.Add(this.pnlHighlights);
            this.pnlHighlightsScroller.Location = new System.Drawing.Point(3, 3);
            this.pnlHighlightsScroller.Name = "pnlHighlightsScroller";
            this.pnlHighlightsScroller.Size = new System.Drawing.Size(659, 107);
            this.pnlHighlightsScroller.TabIndex = 2;
            // 
            // pnlHighlights
            // 
            this.pnlHighlights.AutoSize = true;
            this.pnlHighlights.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.pnlHighlights.ColumnCount = 1;
            this.pnlHighlights.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.pnlHighlights.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlHighlights.Location = new System.Drawing.Point(0, 0);
            this.pnlHighlights.Name = "pnlHighlights";
            this.pnlHighlights.RowCount = 1;
            this.pnlHighlights.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.pnlHighlights.Size = new System.Drawing.Size(659, 0);
            this.pnlHighlights.TabIndex = 2;
            // 
            // HighlightManagementPanel
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.pnlHighlightsScroller);
            this.Controls.Add(this.btnAddHighlight);
            this.Name = "HighlightManagementPanel";
            this.Size = new System.Drawing.Size(665, 142);
            this.pnlHighlightsScroller.ResumeLayout(false);
            this.pnlHighlightsScroller.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Button btnAddHighlight;
        private System.Windows.Forms.Panel pnlHighlightsScroller;
        private System.Windows.Forms.TableLayoutPanel pnlHighlights;
    }
}
