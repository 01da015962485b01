/*
 * Checks whether a Windows Forms control, or any ancestor up its parent chain, sits on a site
 * whose DesignMode flag is set.
 */
using System.Windows.Forms;
using System.Reflection;
using System.ComponentModel;

namespace DORSAVEL.GENESIS.Bootstrapper
{
    internal class DesignModeHelper
    {

        public static bool IsDesignMode(Control control)
        {
            while (control != null)
            {
                PropertyInfo propertyInfo = control.GetType().GetProperty("Site");
                if (propertyInfo != null)
                {
                    // A null or non-ISite site does not end the search; the loop moves on to the
                    // parent.
                    ISite site = propertyInfo.GetGetMethod().Invoke(control, new object[0]) as ISite;
                    if (site != null && site.DesignMode)
                    {
                        return true;
                    }
                }

                control = control.Parent;
            }
            // Reached once the root control's parent is null with no design-mode site found.
            return false;
        }
    }
}
