/*
 * Context-menu command that turns a single raster grid row on or off. The framework passes the
 * clicked object to SetContext, which keeps it only if it is a RasterGridObject. OnUpdateUI then
 * enables the item and shows the icon and text for the opposite state, and Run flips the row's
 * Enabled flag. A failed flip is logged, and any errors counted by the error-messaging service are
 * shown in one dialog and then cleared.
 */
using System;
using Solrolin.Framework.Core.Commands;
using Solrolin.Framework.Core.GAL;
using DORSAVEL.XCT.BLC.Project;

namespace DORSAVEL.XCT.GUI.RasterEditor.Commands
{
   /// <summary>
   /// Commandclass for implementing Enable functionality in Raster grid
   /// </summary>
   /// <remarks>
   /// implements Framework Interface ICommand
   /// </remarks>
   /// <remarks>
   /// implements Framework Interface IMenuCommand
   /// </remarks>
   /// <remarks>
   /// implements Framework Interface IContextMenuCommand
   /// </remarks>
   internal class EnableRasterCmd
        :IContextMenuCommand, IMenuCommand, ICommand
   {

      /// <summary>
      /// private attribute Enable rasterGridObject
      /// </summary>
      RasterGridObject m_rasterGridObject;
    
      #region IMenuCommand
      void IMenuCommand.OnUpdateUI(IMenuItemContext context)
      {
         // The item starts disabled so it stays greyed out until SetContext has supplied a raster
         // row.
         context.Enabled = false;
         if (this.m_rasterGridObject != null)
         {
            context.Enabled = true;
            // Icon and text describe the action, not the current state: an enabled raster shows
            // the disable icon and text, and a disabled raster shows the enable ones.
            context.Icon = m_rasterGridObject.Enabled ? Constants.s_iconRasterDisabled : Constants.s_iconRasterEnabled;
            context.Text = m_rasterGridObject.Enabled ? ServiceProxy.ResourceService.LoadString(Constants.s_textRasterDisabled) :
               ServiceProxy.ResourceService.LoadString(Constants.s_textRasterEnabled);
         }
      }

     #endregion

      #region ICommand
      void ICommand.Run()
      {
         try
         {
            try
            {
               m_rasterGridObject.Enabled = !m_rasterGridObject.Enabled;
            }
            catch (Exception e)
            {
               // The failure is logged and an entry is added to the error buffer, so the exception
               // does not escape from the toggle step.
               ServiceProxy.Logging.AddEntry(e);
               //throw message on error buffer
               ServiceProxy.ErrorBuffer.Add("");
            }

            // Any errors counted by the error-messaging service are shown together under the
            // enable-error title and then cleared, so they do not appear again for the next
            // command.
            if (ServiceProxy.ErrorMessaging.CountErrors() > 0)
            {
               string title = ServiceProxy.ResourceService.LoadString("Text.RasterEditor.Dialog.Title.EnableError");
               string message = ServiceProxy.ResourceService.LoadString("Text.RasterEditor.Dialog.Message.EnableError");
               ServiceProxy.ErrorMessaging.ShowErrors(title, message);
               ServiceProxy.ErrorMessaging.ClearErrors();

            }
         }
         catch (Exception e)
         {
            // The outer handler only logs failures from loading the dialog strings or from showing
            // and clearing the errors.
            ServiceProxy.Logging.AddEntry(e);
         }     
      }      
      #endregion

      #region IContextMenuCommand
      void IContextMenuCommand.SetContext(object context)
      {
         // Objects of any other type are ignored and the stored row stays as it was, so the
         // command keeps acting on the last RasterGridObject it received.
         if (context is RasterGridObject)
         {
            this.m_rasterGridObject = (RasterGridObject)context;
         }

      }
      #endregion

   }
}
