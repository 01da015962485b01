/*
 * Toggles a dockable pad from a menu command and drives the command's check mark. Run looks the
 * pad up once through SAF and caches it in a static field. Later runs hide the pad if its docking
 * manager reports it visible, and show it otherwise. Visibility comes from the nearest DockHost
 * among the control's parents.
 */
using System;
using System.Windows.Forms;
using Syncfusion.Windows.Forms.Tools;
using Solrolin.Framework.Core.Commands;
using Solrolin.Framework.Core.GAL;
using Solrolin.Framework.Core;





namespace DORSAVEL.XCT.GUI.HardwareList
{
   /// <summary>
   /// This command shows and hides the pad window of the HardwareList pad.
   /// </summary>
   public class ShowHardwareListCmd : IMenuCommand
   {
      /// <summary>
      /// Shared by all instances; null until a Run finds the pad.
      /// </summary>
      private static IPad sPad;

      public ShowHardwareListCmd()
      {
         // Any new instance clears the shared cache, so the next Run looks the pad up and shows it
         // again.
         sPad = null;
      }

      public void Run()
      {
         try
         {
            IWindowManager wm = SAF.Try<IWindowManager>("Application.GUI.WindowManager");
            if (wm != null && wm.MainWindow != null)
            {
               if (sPad == null)
               {
                  sPad = SAF.Try<IPad>("XCT.GUI.HardwareListControl");
                  if (sPad != null)
                  {
                     wm.MainWindow.ShowPad(sPad, null);
                  }
               }
               else
               {
                  // A pad that is not a Control, or has no DockHost ancestor, counts as hidden and
                  // is shown.
                  if (GetDockVisibility(sPad as Control))
                  {
                     wm.MainWindow.HidePad(sPad);
                  }
                  else
                  {
                     wm.MainWindow.ShowPad(sPad);
                  }
               }
            }
         }
         catch (Exception e)
         {
            // Errors are logged and not rethrown.
            ServiceProxy.Logging.AddEntry(e);
         }
      }

      public virtual void OnUpdateUI(IMenuItemContext pContext)
      {
         // Stays unchecked until a Run has cached the pad.
         pContext.Checked = GetDockVisibility(sPad as Control);
      }

      protected virtual bool GetDockVisibility(Control ctrl)
      {
         if (ctrl == null)
         {
            return false;
         }
         else
         {
            DockHost host = GetDockHost(ctrl);
            return host != null && host.InternalController.DockingManager.GetDockVisibility(ctrl);
         }
      }

      protected virtual DockHost GetDockHost(Control ctrl)
      {
         if (ctrl == null)
         {
            return null;
         }
         // Starts from the parent, so ctrl is never its own host; recursion ends at the first
         // DockHost or a parentless control.
         Control parent = ctrl.Parent;
         if (parent != null)
         {
            if (parent is DockHost)
            {
               return parent as DockHost;
            }
            return GetDockHost(parent);
         }
         return null;
      }

   }
}
