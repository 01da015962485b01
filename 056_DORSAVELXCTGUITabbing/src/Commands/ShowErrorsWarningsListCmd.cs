/*
 * Toggles the error and warning list pad; its own static field keeps the pad apart from the
 * application log command's pad.
 */
using Solrolin.Framework.Core.GAL;
using Syncfusion.Windows.Forms;
using Syncfusion.Windows.Forms.Tools;

namespace DORSAVEL.XCT.GUI.Tabbing.Commands
{
    /// <summary>
    /// Shows the error and warning list in the gui.
    /// </summary>
    public class ShowErrorsWarningsListCmd : PadVisibilityBaseCommand
    {
        /// <summary>
        /// Reset to null by each construction, so the next Run resolves the pad again.
        /// </summary>
        private static IPad sPad;

        /// <summary>
        /// Constructor.
        /// </summary>
        public ShowErrorsWarningsListCmd():base("XCT.GUI.ErrorWarningListControl")
        {
        }

        protected override IPad Pad
        {
            get { return sPad; }

            set { SetStaticPadInstance(value); }
        }

        private static void SetStaticPadInstance(IPad pad)
        {
            sPad = pad;
        }
    }
}
