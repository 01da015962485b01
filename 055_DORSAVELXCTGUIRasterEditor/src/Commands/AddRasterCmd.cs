using System;
using Solrolin.Framework.Core.GAL;
using Solrolin.Framework.Core.Commands;
using DORSAVEL.XCT.BLC.Project;
using Solrolin.Framework.Core;


namespace DORSAVEL.XCT.GUI.RasterEditor.Commands
{
   /// <summary>
   /// Commandclass for implementing Add functionality in Raster grid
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
   internal class AddRasterCmd
        :IContextMenuCommand, IMenuCommand, ICommand
   {


      #region private ref

      /// <summary>
      /// Set only by SetContext; stays null until a configuration has been passed as context.
      /// </summary>
      DORSAVEL.XCT.BLC.Project.IConfiguration m_configuration;

      #endregion private ref

      #region IContextMenuCommand
      /// <summary>
      /// Contexts of any other type are ignored, so an earlier configuration is kept rather than
      /// cleared.
      /// </summary>
      void IContextMenuCommand.SetContext(object context)
      {
         //first take configuration if configuration is selected
         if (context is DORSAVEL.XCT.BLC.Project.IConfiguration)
         {
            this.m_configuration = (DORSAVEL.XCT.BLC.Project.IConfiguration)context;
         }
      }

      #endregion

      #region IMenuCommand
      void IMenuCommand.OnUpdateUI(IMenuItemContext context)
      {
         // Run dereferences ConfigData without a null check, so the menu item must stay disabled
         // unless both are present.
         context.Enabled = (this.m_configuration != null && this.m_configuration.ConfigData != null);
      }

      #endregion

      #region ICommand
      void ICommand.Run()
      {
         try
         {
            // Failures are only logged here; unlike the other raster commands no error dialog is
            // shown.
            this.m_configuration.ConfigData.ConfigRasters.CreateConfigRaster();
         }
         catch (Exception e)
         {
            ServiceProxy.Logging.AddEntry(e);
         }
      }


      #endregion

   }
}
