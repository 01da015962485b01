/*
 * Context-menu command for a raster row whose config raster has priority or minimum-time
 * conflicts. SetContext keeps the clicked RasterGridObject. OnUpdateUI enables the item only when
 * that config raster reports either kind of conflict. Run passes the config raster to its parent
 * collection's SolveTimeConflict. Exceptions from that call are logged, and errors counted by the
 * error-messaging service are then shown under the priority dialog title and cleared.
 */
using System;
using Solrolin.Framework.Core.Commands;
using Solrolin.Framework.Core.GAL;
using DORSAVEL.XCT.BLC.Project;

namespace DORSAVEL.XCT.GUI.RasterEditor.Commands
{
   /// <summary>
   /// Commandclass for implementing ReassignPriorities functionality in Raster grid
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
   internal class ReassignPrioritiesCmd
        :IContextMenuCommand, IMenuCommand, ICommand
   {

      /// <summary>
      /// private attribute ReassignPriorities rasterGridObject
      /// </summary>
      RasterGridObject m_rasterGridObject;
    
      #region IMenuCommand
      void IMenuCommand.OnUpdateUI(IMenuItemContext context)
      {
         context.Enabled = false;

         if (this.m_rasterGridObject != null)
         {
            // Either conflict alone is enough to enable the item. For example, a raster with a
            // priority conflict and no minimum-time conflict still enables it.
            context.Enabled = (this.m_rasterGridObject.ConfigRaster.HasPriorityConflicts() ||
               this.m_rasterGridObject.ConfigRaster.HasRasterMinTimeConflicts());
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
               (this.m_rasterGridObject.ConfigRaster.ConfigRasters).SolveTimeConflict(this.m_rasterGridObject.ConfigRaster);
            }
            catch (Exception e)
            {
               // The exception is logged and an error-buffer entry is added, so the solve step
               // never throws out of Run.
               ServiceProxy.Logging.AddEntry(e);
               //throw message on error buffer
               ServiceProxy.ErrorBuffer.Add("");
            }
            
            // The counted errors are shown in one dialog and then cleared, so the next command
            // starts with a count of zero.
            if (ServiceProxy.ErrorMessaging.CountErrors() > 0)
            {
               string title = ServiceProxy.ResourceService.LoadString("Text.RasterEditor.Dialog.Title.SolvePriority");
               string message = ServiceProxy.ResourceService.LoadString("Text.RasterEditor.Dialog.Message.SolvePriority");
               ServiceProxy.ErrorMessaging.ShowErrors(title, message);
               ServiceProxy.ErrorMessaging.ClearErrors();

            }
         }
         catch (Exception e)
         {
            // Only failures while loading the strings or showing and clearing the errors reach
            // this handler, where they are logged.
            ServiceProxy.Logging.AddEntry(e);
         }     
      }      
      #endregion

      #region IContextMenuCommand
      void IContextMenuCommand.SetContext(object context)
      {
         // Any other context type is ignored and the previously stored row stays in place.
         if (context is RasterGridObject)
         {
            this.m_rasterGridObject = (RasterGridObject)context;
         }

      }
      #endregion

      private bool CheckPriorityValue()
      {
         // Returns false at the first project raster in the row's collection that has priority 0,
         // and true otherwise, including when the collection is empty.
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
