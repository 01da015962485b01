/*
 * Toggles the application log pad, keeping the resolved pad in a static field shared by all
 * instances.
 */
using Solrolin.Framework.Core.GAL;

namespace DORSAVEL.XCT.GUI.Tabbing.Commands
{
    /// <summary>
    /// Shows the application log in the gui.
    /// </summary>
    public class ShowApplicationLogCmd : PadVisibilityBaseCommand
    {
        /// <summary>
        /// Reset to null whenever an instance is built, because the base constructor assigns Pad.
        /// </summary>
        private static IPad sPad;

        /// <summary>
        /// Constructor.
        /// </summary>
        public ShowApplicationLogCmd():base("XCT.GUI.ApplicationLogControl")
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
