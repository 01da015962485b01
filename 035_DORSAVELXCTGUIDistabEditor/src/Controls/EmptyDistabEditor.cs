using System.Drawing;
using System.Windows.Forms;

namespace DORSAVEL.XCT.GUI.DistabEditor.Controls
{
    /// <summary>
    /// Details panel of the DISTAB versions that have no details to edit (13, 15, 16): it only
    /// shows the empty caption.
    /// </summary>
    public class EmptyDistabEditor : UserControl
    {
        private Label lblCaption;

        public EmptyDistabEditor()
        {
            this.lblCaption = new Label();
            this.SuspendLayout();
            this.lblCaption.Dock = DockStyle.Fill;
            this.lblCaption.Name = "lblCaption";
            this.lblCaption.TextAlign = ContentAlignment.MiddleCenter;
            this.lblCaption.Text = ServiceProxy.ResourceService?.LoadString("Text.DistabEditor.Empty.Caption");
            this.Controls.Add(this.lblCaption);
            this.Name = "EmptyDistabEditor";
            this.Size = new Size(400, 200);
            this.ResumeLayout(false);
        }
    }
}
