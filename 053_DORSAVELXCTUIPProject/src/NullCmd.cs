using Solrolin.Framework.Core.GAL;
using Solrolin.Framework.Core.Commands;

namespace DORSAVEL.XCT.UIP.Project
{
    /// <summary>
    /// This action has the function of a black hole. NullCmnd is intended
    /// for grouping GUI elements. By default, NullCmnd is disabled.
    /// </summary>
    public class NullCmd :
        IMenuCommand
    {
        #region ICommand Members

        /// <summary>
        /// This methode does nothing.
        /// </summary>
        public void Run()            
        {
        }

        #endregion

        #region ICommandUI Members

        /// <summary>
        /// Updates the user interface.
        /// </summary>
        /// <param name="context">Current context.</param>
        public virtual void OnUpdateUI(IMenuItemContext context)
        {
            // Always disabled, so Run is never reached from the menu; the item only groups other
            // GUI elements.
            context.Enabled = false;
        }

        #endregion
    }
}
