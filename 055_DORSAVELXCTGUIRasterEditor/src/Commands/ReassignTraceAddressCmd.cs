/*
 * Context-menu command that gives a raster's trace trigger a new address when trace addresses
 * overlap. OnUpdateUI enables the item only for a row whose trigger is an ITraceTrigger, whose
 * configuration triggers trace by value, and whose raster collection reports a trace-address
 * overlap. In that case it writes the current address as hex into the item text. Run reassigns the
 * address through the collection, reruns the plausibility check on the project rasters and
 * refreshes the grid, in that order. Failures are logged, and counted errors are shown once and
 * then cleared.
 */
using System;
using Solrolin.Framework.Core.Commands;
using Solrolin.Framework.Core.GAL;
using DORSAVEL.XCT.BLC.Project;

namespace DORSAVEL.XCT.GUI.RasterEditor.Commands
{
   /// <summary>
   /// Commandclass for implementing ReassignTraceAddress functionality in Raster grid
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
   internal class ReassignTraceAddressCmd
        :IContextMenuCommand, IMenuCommand, ICommand
   {

      /// <summary>
      /// private attribute ReassignTraceAddress rasterGridObject
      /// </summary>
      RasterGridObject m_rasterGridObject;
    
      #region IMenuCommand
      void IMenuCommand.OnUpdateUI(IMenuItemContext context)
      {
         context.Enabled = false;
         // The loaded text is used as a format string. It is filled with the hex trigger address
         // when the item is enabled and with an empty string otherwise.
         string reassignTraceAddressText = ServiceProxy.ResourceService.LoadString("Text.RasterEditor.Raster.Conflict.ReassignTraceAddress");
         // The conditions are evaluated left to right and stop at the first false one, so the null
         // check guards the member accesses after it and the later cast to ITraceTrigger.
         if (this.m_rasterGridObject != null &&
            this.m_rasterGridObject.ConfigRaster.Trigger is ITraceTrigger &&
            m_rasterGridObject.Configuration.ConfigData.Triggers.TraceTriggerByValue &&
            m_rasterGridObject.ConfigRaster.ConfigRasters.ErrorType == RasterErrorType.TraceAddressOverlap)
         {
            context.Enabled = true;
            ITraceTrigger trace = (ITraceTrigger)this.m_rasterGridObject.ConfigRaster.Trigger;
            // The trigger address is turned into a hex string by ServiceProxy.GetHexString and
            // placed into the menu text, so the user sees which address will be reassigned.
            context.Text = string.Format(reassignTraceAddressText, ServiceProxy.GetHexString(trace.TriggerAddress));
            context.Enabled = true;
         }
         else
         {
            context.Text = string.Format(reassignTraceAddressText, "");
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
               // The address is reassigned first so the plausibility check sees the new value, and
               // the grid is updated last so it shows the rechecked state.
               this.m_rasterGridObject.ConfigRaster.ConfigRasters.ReassignTraceAddress(this.m_rasterGridObject.ConfigRaster);                                    

               this.m_rasterGridObject.ProjectRaster.ProjectRasters.PlausibilityCheck();

               this.m_rasterGridObject.UpdateGrid();
            }
            catch (Exception e)
            {
               // The failure is logged and an error-buffer entry is added, so none of the three
               // steps throws out of Run.
               ServiceProxy.Logging.AddEntry(e);
               //throw message on error buffer
               ServiceProxy.ErrorBuffer.Add("");
            }
            
            // Any counted errors are shown under the trace-address title and then cleared, so they
            // are not shown again by a later command.
            if (ServiceProxy.ErrorMessaging.CountErrors() > 0)
            {
               string title = ServiceProxy.ResourceService.LoadString("Text.RasterEditor.Dialog.Title.ReassignTraceAddress");
               string message = ServiceProxy.ResourceService.LoadString("Text.RasterEditor.Dialog.Message.ReassignTraceAddress");
               ServiceProxy.ErrorMessaging.ShowErrors(title, message);
               ServiceProxy.ErrorMessaging.ClearErrors();

            }
         }
         catch (Exception e)
         {
            // This handler only catches failures from loading the dialog strings or from showing
            // and clearing the errors, and logs them.
            ServiceProxy.Logging.AddEntry(e);
         }     
      }      
      #endregion

      #region IContextMenuCommand
      void IContextMenuCommand.SetContext(object context)
      {
         // Any other context type is ignored, so the last RasterGridObject received stays in use.
         if (context is RasterGridObject)
         {
            this.m_rasterGridObject = (RasterGridObject)context;
         }

      }
      #endregion
      private bool CheckPriorityValue()
      {
         // Scans the project rasters of the same collection and returns false at the first one
         // with priority 0. An empty collection yields true.
         foreach (IProjectRaster raster in this.m_rasterGridObject.ProjectRaster.ProjectRasters.ProjectRaster)
         {
            if (raster.Priority == 0)
            {
               return false;
            }
         }
         return true;
      }
   }
}
