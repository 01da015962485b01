/*
 * Shows a splash panel drawn over the 'Bitmap.SplashScreen' bitmap from the resource service, with
 * optional text, icons and a progress bar styled by static settings. Callers set the properties
 * first, then call ShowWindow, which builds the panel once, copies the settings onto it and shows
 * it. CloseWindow hides the panel and drops the reference. Because the panel and every setting are
 * static, all instances share one splash and one configuration.
 */
#region Using

using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using Solrolin.Framework.Core;
using Solrolin.Framework.Core.GAL;
using Solrolin.Framework.Services.ResourceService;
using Solrolin.Framework.Services.StringUtilityService;

#endregion

namespace Solrolin.Framework.Core.GAL.SyncFusionUI
{
    internal class SfProgressSplashScreenAdv : ISplashScreen, ISfProgressSplashScreenAdv
    {
        /// <summary>
        /// The single shared panel is null when no splash is up, which is what ShowWindow and
        /// CloseWindow test.
        /// </summary>
        private static SfProgrssSplashScreenPanel s_splashPanel;

        /// <summary>
        /// This starts at 277 while the other ints start at 0, so a text width is applied even if
        /// no caller sets one.
        /// </summary>
        private static int s_textWidth = 277;

        private static bool s_showProgressBar;
        private static bool s_showText;
        private static bool s_showIcons;

        private static Color s_textColor;
        private static Color s_progressColor;
        private static Color s_progressBorderColor;

        private static int s_progressXPosition;
        private static int s_progressYPosition;
        private static int s_progressWidth;
        private static int s_progressHeight;

        private static int s_textXPosition;
        private static int s_textYPosition;

        public SfProgressSplashScreenAdv()
        {
        }

        public void ShowWindow()
        {
            // A second call while a panel exists does nothing, so at most one splash is up at a
            // time.
            if (s_splashPanel == null)
            {
                Image image = ServiceProvider.ResourceService.LoadBitmap("Bitmap.SplashScreen");
                // When LoadBitmap returns null, nothing is shown and s_splashPanel stays null.
                // CloseWindow is then a no-op, and the next ShowWindow tries loading again.
                if (image != null)
                {
                    s_splashPanel = new SfProgrssSplashScreenPanel();

                    s_splashPanel.BackgroundImage = image;

                    s_splashPanel.ShowAsTopMost = true;

                    s_splashPanel.ShowIcons = ShowIcons;
                    s_splashPanel.ShowProgressBar = ShowProgressBar;
                    s_splashPanel.ShowText = ShowText;

                    s_splashPanel.TextColor = TextColor;

                    // A value of -1 keeps the panel's own coordinate; any other value replaces
                    // just that one. For example, TextXPosition 40 with TextYPosition -1 turns (x,
                    // y) into (40, y). The ints start at 0, not -1, so an untouched setting
                    // applies 0.
                    if (TextXPosition != -1) s_splashPanel.TextPosition = new Point(TextXPosition, s_splashPanel.TextPosition.Y);
                    if (TextYPosition != -1) s_splashPanel.TextPosition = new Point(s_splashPanel.TextPosition.X, TextYPosition);
                    if (TextWidth != -1) s_splashPanel.TextWidth = TextWidth;

                    s_splashPanel.ProgressColor = ProgressColor;
                    s_splashPanel.ProgressBorderColor = ProgressBorderColor;

                    if (ProgressXPosition != -1) s_splashPanel.ProgressPosition = new Point(ProgressXPosition,
                                                                                            s_splashPanel.ProgressPosition.Y);
                    if (ProgressYPosition != -1) s_splashPanel.ProgressPosition = new Point(s_splashPanel.ProgressPosition.X,
                                                                                            ProgressYPosition);

                    // Width and height are replaced one at a time in the same way, keeping the
                    // other dimension of the current extent.
                    if (ProgressWidth != -1)
                        s_splashPanel.ProgressExtent = new Size(ProgressWidth, s_splashPanel.ProgressExtent.Height);
                    if (ProgressHeight != -1)
                        s_splashPanel.ProgressExtent = new Size(s_splashPanel.ProgressExtent.Width, ProgressHeight);

                    s_splashPanel.ShowSplash();
                }
            }
        }

        /// <summary>
        /// Calls to this compile only in DEBUG builds; it dereferences s_splashPanel, so it needs a
        /// shown panel.
        /// </summary>
        [Conditional("DEBUG")]
        private void DisableTopMost()
        {
            s_splashPanel.ShowAsTopMost = false;
        }

        public void CloseWindow()
        {
            if (s_splashPanel != null)
            {
                s_splashPanel.HideSplash();
                // Clearing the field after hiding lets the next ShowWindow build a new panel and
                // reload the bitmap.
                s_splashPanel = null;
            }
        }

        /// <summary>
        /// Each property reads and writes a static field, so a value set through one instance is
        /// seen by every instance. Changes made while the splash is up do not reach the panel, as
        /// ShowWindow copies them only when it builds it.
        /// </summary>
        public bool ShowIcons
        {
            set { s_showIcons = value; }
            get { return s_showIcons; }

        }

        public bool ShowText
        {
            set { s_showText = value; }
            get { return s_showText; }
            
        }

        public bool ShowProgressBar
        {
            set { s_showProgressBar = value; }
            get { return s_showProgressBar; }

        }

        public Color TextColor
        {
            set { s_textColor = value; }
            get { return s_textColor; }

        }

        public int TextXPosition
        {
            set { s_textXPosition = value; }
            get { return s_textXPosition; }

        }

        public int TextYPosition
        {
            set { s_textYPosition = value; }
            get { return s_textYPosition; }

        }

        public int TextWidth
        {
            set { s_textWidth = value; }
            get { return s_textWidth; }

        }

        public Color ProgressColor
        {
            set { s_progressColor = value; }
            get { return s_progressColor; }

        }

        public Color ProgressBorderColor
        {
            set { s_progressBorderColor = value; }
            get { return s_progressBorderColor; }

        }

        public int ProgressXPosition
        {
            set { s_progressXPosition = value; }
            get { return s_progressXPosition; }

        }

        public int ProgressYPosition
        {
            set { s_progressYPosition = value; }
            get { return s_progressYPosition; }

        }

        public int ProgressWidth
        {
            set { s_progressWidth = value; }
            get { return s_progressWidth; }

        }

        public int ProgressHeight
        {
            set { s_progressHeight = value; }
            get { return s_progressHeight; }

        }
    }
}
