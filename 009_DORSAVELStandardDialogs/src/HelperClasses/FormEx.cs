using System;
using System.Drawing;
using System.Windows.Forms;
using DORSAVEL.StandardDialogs.Resources;
using System.Runtime.InteropServices;

namespace DORSAVEL.StandardDialogs.HelperClasses
{
    /// <summary>
    /// Class with additional functionalities for Forms compared to the .Net forms.
    /// </summary>
    [ComVisible(false)]
    class FormEx : Form
    {

        /// <summary>
        /// Creates a new standard Form of the type FormEx
        /// </summary>
        public FormEx()
        {
            ForceBringToFront = false;
            Language = ELanguageType.English;
            // The form is brought to the front once, each time Shown fires, and only if
            // ForceBringToFront is set.
            this.Shown += new EventHandler(Internal_Shown);
        }

        public ELanguageType Language { get; set; }

        /// <summary>
        /// indicates whether the form will force to the front.
        /// </summary>
        public bool ForceBringToFront { get; set; }

        /// <summary>
        /// Brings the form to front of the main view.
        /// </summary>
        protected void FrontOMatic()
        {
            if (ForceBringToFront)
            {
                // Setting TopMost and clearing it again raises the window above others without
                // keeping it pinned on top.
                TopMost = true;
                TopMost = false;
            }
        }

        /// <summary>
        /// Validation, whether it is the right thread. 
        /// </summary>
        /// <param name="action">current executed code</param>
        protected void InvokeIfRequired(MethodInvoker action)
        {
            if (InvokeRequired)
            {
                // Invoke blocks until the UI thread has run the action.
                Invoke(action);
            }
            else
            {
                action();
            }
        }

        /// <summary>
        /// Gets or sets Type of the DORSAVEL dialog.
        /// </summary>
        public virtual EApplicationDialogType DialogType { get; set; }

        private void Internal_Shown(object sender, EventArgs e)
        {
            FrontOMatic();
        }


        /// <summary>
        /// Replaces Image with a new bitmap scaled by DPI/(96*oversizedFactor). At 144 DPI with
        /// factor 3, a 48x48 image becomes 24x24. With factor 1 it becomes 72x72.
        /// </summary>
        public void ScaleBitmap(ref Bitmap Image, float oversizedFactor = 1)
        {
            // create scaling factor. This is determined by the OS settings, preferably high-DPI displays.
            // Oversampling may be required for convering to the DropDown-Menu.
            float scalingFactorDPIx = CreateGraphics().DpiX / (96 * oversizedFactor);
            float scalingFactorDPIy = CreateGraphics().DpiY / (96 * oversizedFactor);

            // Creation of the background image with its elements
            // Draws an image from a bitmap and scale them to a specific size
            Image = new Bitmap(Image, new Size(Convert.ToInt32(Image.Width * scalingFactorDPIx), Convert.ToInt32(Image.Height * scalingFactorDPIy)));
        }


        /// <summary>
        /// Sets the background image.
        /// </summary>
        /// <param name="Name">Suffix of the resource</param>
        protected void SetBackgroundImage(string name)
        {
            // The resource key is the DialogType name followed by the suffix.
            this.SetBackgroundImageInternal((DialogType).ToString() + (name), 1f);
        }

        protected void SetBackgroundImagePrefix(string name)
        {
            // Here the key is the prefix followed by the DialogType name.
            this.SetBackgroundImageInternal((name) + (DialogType).ToString(), 1f);
        }

        /// <summary>
        /// Sets a standard background image.
        /// </summary>
        /// <param name="Name">Suffix of the resource.</param>
        protected void SetBackgroundImageStandard(string name, float oversizedFactor = 1)
        {
            this.SetBackgroundImageInternal((name), oversizedFactor);
        }

        private void SetBackgroundImageInternal(string name, float oversizedFactor = 1)
        {
            // The key must name a bitmap in ScreenResource.
            Bitmap image = (Bitmap)ScreenResource.ResourceManager.GetObject(name);
            this.ScaleBitmap(ref image, oversizedFactor);

            this.BackgroundImage = image;
        }


        protected void SetBackgroundImage(Bitmap image)
        {
            Bitmap scaledImage = image;
            this.ScaleBitmap(ref scaledImage);

            this.BackgroundImage = scaledImage;
        }


        /// <summary>
        /// Convert.ToInt32 rounds halves to even. At 120 DPI a size of 10 gives 12.5, which becomes
        /// 12.
        /// </summary>
        public int ConvertDPI(int size)
        {
            // create scaling factor. This is determined by the OS settings, preferably high-DPI displays. 
            float scalingFactorDPIx = CreateGraphics().DpiX / (96);

            return Convert.ToInt32(scalingFactorDPIx * size);
        }
    }
}
