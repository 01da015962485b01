using Solrolin.Framework.Core.GAL;
using Solrolin.Framework.Core.Commands;
using DORSAVEL.XCT.GUI.RasterEditor.Controls;
using DORSAVEL.XCT.BLC.Project;

namespace DORSAVEL.XCT.GUI.RasterEditor.Commands
{
   /// <summary>
   /// Commandclass for implementing Delete functionality in Raster grid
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
   internal class DeleteRasterCmd
        :IContextMenuCommand, IMenuCommand, ICommand
   {

      /// <summary>
      /// private attribute Delete rasterGridObject
      /// </summary>
      RasterGridObject m_rasterGridObject;
    
      /// <summary>
      /// private attribute project raster grid
      /// </summary>
      ProjectRasterGrid m_grid;

      #region IContextMenuCommand
      /// <summary>
      /// Both checks run independently, so one call sets only the field matching the context type
      /// and leaves the other as it was.
      /// </summary>
      void IContextMenuCommand.SetContext(object context)
      {
         if (context is RasterGridObject)
         {
            this.m_rasterGridObject = (RasterGridObject)context;
         }
         if (context is ProjectRasterGrid)
         {
            this.m_grid = (ProjectRasterGrid)context;
         }
      }

      #endregion

      #region IMenuCommand
      void IMenuCommand.OnUpdateUI(IMenuItemContext context)
      {
         // Deleting while a cell is being edited is blocked; both the row object and the grid must
         // have been supplied as context.
         context.Enabled = (this.m_rasterGridObject != null && this.m_grid != null && ! this.m_grid.CurrentCell.IsEditing) ;
      }

     #endregion

      #region ICommand
      void ICommand.Run()
      {
         // No try/catch here, so any exception from the grid goes to the caller.
         this.m_grid.DeleteCurrentRasterGridObject();         
      }


      #endregion

   }
}
