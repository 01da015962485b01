/*
 * Context-menu command that resolves minimum-time conflicts for one raster row. SetContext keeps
 * the clicked RasterGridObject. OnUpdateUI enables the item only if the row's config raster has a
 * minimum-time conflict and no raster in its project collection has priority 0. Run hands the
 * config raster to its collection's SolveTimeConflict. Exceptions are logged, and counted errors
 * are shown under the solve-time title and then cleared.
 */
using System;
using Solrolin.Framework.Core.Commands;
using Solrolin.Framework.Core.GAL;
using DORSAVEL.XCT.BLC.Project;

namespace DORSAVEL.XCT.GUI.RasterEditor.Commands
{
   /// <summary>
   /// Commandclass for implementing ResolveTimeConflict functionality in Raster grid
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
   internal class ResolveTimeConflictCmd
        :IContextMenuCommand, IMenuCommand, ICommand
   {

      /// <summary>
      /// private attribute ResolveTimeConflict rasterGridObject
      /// </summary>
      RasterGridObject m_rasterGridObject;
    
      #region IMenuCommand
      void IMenuCommand.OnUpdateUI(IMenuItemContext context)
      {
         context.Enabled = false;

         if (this.m_rasterGridObject != null)
         {
            // The && short-circuits, so the priority scan runs only for a row with a minimum-time
            // conflict. For example, a conflicting row whose collection holds a raster with
            // priority 0 leaves the item disabled.
            context.Enabled = this.m_rasterGridObject.ConfigRaster.HasRasterMinTimeConflicts() && this.CheckPriorityValue();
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
               // does not throw out of Run.
               ServiceProxy.Logging.AddEntry(e);
               //throw message on error buffer
               ServiceProxy.ErrorBuffer.Add("");
            }
            
            // Any counted errors are shown together in one dialog and then cleared, so the count
            // is back to zero for the next command.
            if (ServiceProxy.ErrorMessaging.CountErrors() > 0)
            {
               string title = ServiceProxy.ResourceService.LoadString("Text.RasterEditor.Dialog.Title.SolveTime");
               string message = ServiceProxy.ResourceService.LoadString("Text.RasterEditor.Dialog.Message.SolveTime");
               ServiceProxy.ErrorMessaging.ShowErrors(title, message);
               ServiceProxy.ErrorMessaging.ClearErrors();

            }
         }
         catch (Exception e)
         {
            // This handler only catches failures from loading the strings or from showing and
            // clearing the errors, and logs them.
            ServiceProxy.Logging.AddEntry(e);
         }     
      }      
      #endregion

      #region IContextMenuCommand
      void IContextMenuCommand.SetContext(object context)
      {
         // Any other context type is ignored and the stored row is kept.
         if (context is RasterGridObject)
         {
            this.m_rasterGridObject = (RasterGridObject)context;
         }

      }
      #endregion

      private bool CheckPriorityValue()
      {
         // Returns false at the first project raster with priority 0, and true otherwise,
         // including for an empty collection. This is what keeps the command disabled while any
         // priority is still zero.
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
