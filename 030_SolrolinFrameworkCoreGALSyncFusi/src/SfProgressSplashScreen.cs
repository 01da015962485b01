/*
 * Creates a progress splash screen object from SyncFusionUI.dll and configures it from the string
 * and boolean settings in the tagged fields. ColorConverter parses colors by name, and ParseInt
 * parses positions and sizes, with -1 marking an unset value. Only the node-based overload is
 * supported. Any error inside it is wrapped in a FrameworkException or logged, according to the
 * error policy.
 */
using System;
using System.IO;
using System.Drawing;

using Solrolin.Framework.Core.Extensions;
using Solrolin.Framework.Core.ExceptionHandling;
using Solrolin.Framework.Core.Logging;
using Solrolin.Framework.Core.Reflection;

namespace Solrolin.Framework.Core.GAL.SyncFusionUI
{
    [ExtensionPoint("SfProgressSplashScreen")]
    public class SfProgressSplashScreen : IClassFactory
    {
        private static Reflector s_reflector;

        [ExtensionPointParameter("icons")]
        private bool m_showIcons = true;
        [ExtensionPointParameter("text")]
        private bool m_showText = true;
        [ExtensionPointParameter("progress")]
        private bool m_showProgressBar = true;
        /// <summary>
        /// The default is the name of the system window-text color, which ColorConverter turns back
        /// into that color.
        /// </summary>
        [ExtensionPointParameter("text_color")]
        private string m_textColor = SystemColors.WindowText.Name;
        /// <summary>
        /// Empty position and size strings become -1 in ParseInt.
        /// </summary>
        [ExtensionPointParameter("text_x")]
        private string m_textXPos = "";
        [ExtensionPointParameter("text_y")]
        private string m_textYPos = "";
        [ExtensionPointParameter("text_width")]
        private string m_textWidth = "";

        [ExtensionPointParameter("progress_color")]
        private string m_progressColor = SystemColors.Highlight.Name;
        [ExtensionPointParameter("progress_bordercolor")]
        private string m_progressBorderColor = SystemColors.Highlight.Name;
        [ExtensionPointParameter("progress_x")]
        private string m_progressXPos = "";
        [ExtensionPointParameter("progress_y")]
        private string m_progressYPos = "";
        [ExtensionPointParameter("progress_width")]
        private string m_progressWidth = "";
        [ExtensionPointParameter("progress_height")]
        private string m_progressHeight = "";

        public SfProgressSplashScreen()
        {
            if (s_reflector == null)
            {
                s_reflector = new Reflector(System.IO.Path.Combine(System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location), "SyncFusionUI.dll")
                    , "Solrolin.Framework.Core.GAL.SyncFusionUI.SfProgressSplashScreenAdv");
            }
        }

        public object CreateInstance(IExtensionManagerNode node, ErrorPolicy errorPolicy)
        {
            try
            {
                // The cast throws InvalidCastException if the created object does not implement
                // ISfProgressSplashScreenAdv. The catch below then applies the error policy.
                ISfProgressSplashScreenAdv pr = (ISfProgressSplashScreenAdv)s_reflector.CreateInstance();
                ColorConverter conv = new ColorConverter();

                pr.ShowIcons = this.m_showIcons;
                pr.ShowText = this.m_showText;
                pr.ShowProgressBar = this.m_showProgressBar;
                // ConvertFromInvariantString accepts a color name such as "Red" or "WindowText".
                // An unknown name throws, which aborts the whole creation, so no half-configured
                // splash screen is returned.
                pr.TextColor = (Color)conv.ConvertFromInvariantString(this.m_textColor);
                // For example, "40" gives 40, while "" or "abc" gives -1.
                pr.TextXPosition = ParseInt(this.m_textXPos);
                pr.TextYPosition = ParseInt(this.m_textYPos);
                pr.TextWidth = ParseInt(this.m_textWidth);
                pr.ProgressColor = (Color)conv.ConvertFromInvariantString(this.m_progressColor);
                pr.ProgressBorderColor = (Color)conv.ConvertFromInvariantString(this.m_progressBorderColor);
                pr.ProgressXPosition = ParseInt(this.m_progressXPos);
                pr.ProgressYPosition = ParseInt(this.m_progressYPos);
                pr.ProgressWidth = ParseInt(this.m_progressWidth);
                pr.ProgressHeight = ParseInt(this.m_progressHeight);

                return pr;
            }
            catch (Exception e)
            {
                if (errorPolicy == ErrorPolicy.Throw)
                    throw new FrameworkException("Failed to create object", "Exception caught in 'SfProgressSplashScreen.CreateInstance'.", "See inner exception", e);
                else
                    DefaultApplicationLog.AddEntry(e);
            }

            return null;
        }

        /// <summary>
        /// The args overload is unsupported, and every call throws InvalidOperationException.
        /// </summary>
        public object CreateInstance(IExtensionManagerNode pNode, object[] args, ErrorPolicy errorPolicy)
        {
            throw new InvalidOperationException();
        }

        public IClassFactory GetSingletonFactory()
        {
            return new SingletonDecorator(this);
        }

        private static int ParseInt(string value)
        {
            try
            {
                // Null or empty maps to -1 without parsing. Convert.ToInt32 throws on text like
                // "12px" or on values past the Int32 range such as "3000000000", and the catch
                // turns those into -1 as well, so both cases read as unset.
                return string.IsNullOrEmpty(value) ? -1 : Convert.ToInt32(value);
            }
            catch
            {
                return -1;
            }
        }
    }
}
