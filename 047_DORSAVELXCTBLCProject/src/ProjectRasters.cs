/*
 * Holds the project's list of rasters and keeps it in step with the ECU data object and with every
 * configuration of the project. Populate merges rasters from ETK_XETK_DATA by name, and
 * ExtractData writes the list back in list order. The XCP export methods simply hand the export
 * data to each raster in turn. Creating, adding and removing rasters set the shared modification
 * flag and then run PlausibilityCheck, which fans out to the ConfigRasters of each configuration,
 * as Valid does. SolvePriorityConflict rewrites the priorities of one configuration's rasters
 * through RasterPriorityMapping.
 */
using System;
using System.Collections.Generic;
using DORSAVEL.XCT.BLC.Project;
using System.Linq;
using FunctionLibrary;

namespace DORSAVEL.XCT.BLC.Project
{
   /// <summary>
   /// ProjectRasters
   /// </summary>
   internal class ProjectRasters : IProjectRasters
   {
      #region Member variables

      /// <summary>
      /// Its parent is the project data, and each raster that is created, added or populated gets
      /// this collection as the parent of its own controller.
      /// </summary>
      private readonly ModificationController m_modificationController;
      private readonly INotificationController m_notificationController;

      private readonly IProjectData m_projectData;

      /// <summary>
      /// The ProjectRaster property returns this same instance, so callers see and share it
      /// directly, and its order is the order ExtractData writes out.
      /// </summary>
      private readonly List<IProjectRaster> m_projectRaster;

      #endregion

      #region Construction

      /// <summary>
      /// Standard constructor
      /// </summary>
      /// <param name="projectData">ProjectData</param>
      public ProjectRasters(IProjectData projectData)
      {
         m_projectData = projectData;

         m_modificationController = new ModificationController();
         m_modificationController.Owner = this;
         m_modificationController.Parent = projectData;

         m_notificationController = new NotificationController();
         m_notificationController.Owner = this;

         m_projectRaster = new List<IProjectRaster>();
      }
      #endregion

      #region IModifiable Members

      IModificationController IModifiable.ModificationController
      {
         get { return m_modificationController; }
      }

      #endregion

      #region INotifiable Members

      INotificationController INotifiable.NotificationController
      {
         get { return m_notificationController; }
      }

      #endregion

      #region IRasters Members

      IProjectData IProjectRasters.ProjectData
      {
         get { return m_projectData; }
      }

      IList<IProjectRaster> IProjectRasters.ProjectRaster
      {
         get { return m_projectRaster; }
      }

      IProjectRaster IProjectRasters.GetProjectRaster(string name)
      {
         foreach (IProjectRaster projectRaster in m_projectRaster)
         {
            // The match ignores case through invariant lower-casing. The first match in list order
            // wins, and null is returned when nothing matches.
            if (projectRaster.Name.ToLowerInvariant().Equals(name.ToLowerInvariant()))
            {
               return projectRaster;
            }
         }

         return null;
      }

      void IProjectRasters.Populate(ETK_XETK_DATA ohiData)
      {
         if (ohiData.RASTERS == null)
         {
            // Nothing to parse
            return;
         }

         // Snapshot of the current rasters. Each raster matched by name below is struck from it,
         // so whatever is left at the end no longer appears in the data and is dropped from the
         // list.
         List<IProjectRaster> oldRasters = new List<IProjectRaster>(m_projectRaster);

         foreach (var ohiRaster in ohiData.RASTERS)
         {
            // Rasters are matched by name only, so a raster renamed in the data comes in as a new
            // raster while the old one is removed.
            var projectRaster =
               ((IProjectRasters)this).GetProjectRaster(ohiRaster.RASTER_NAME);

            if (projectRaster == null)
            {
               // New raster emerged
               projectRaster = new ProjectRaster(ohiRaster, this);

               ((IModifiable)projectRaster).ModificationController.Parent = this;

               m_projectRaster.Add(projectRaster);
            }
            else
            {
               // Old raster still here - reparse
               projectRaster.ApplyValues(ohiRaster);

               oldRasters.Remove(projectRaster);
            }
         }

         // Remained elements from old stage are to be removed
         foreach (IProjectRaster oldRaster in oldRasters)
         {
            m_projectRaster.Remove(oldRaster);
         }
      }

      void IProjectRasters.ExtractData(ETK_XETK_DATA ohiData)
      {
         // An empty array rather than null is written, so rasters stored earlier in the data
         // object are replaced.
         if (m_projectRaster.Count == 0)
         {
            // Nothing to extract: an empty list replaces the old one
            ohiData.RASTERS = new RASTERSRASTER[0];
            return;
         }

         ohiData.RASTERS = new RASTERSRASTER[m_projectRaster.Count];

         // Each slot is created and stored before the raster fills it, so the output index always
         // equals the list index.
         for (int index = 0; index < m_projectRaster.Count; index++)
         {
            RASTERSRASTER ohiRaster = new RASTERSRASTER();
            ohiData.RASTERS[index] = ohiRaster;

            m_projectRaster[index].ExtractData(ohiRaster);
         }
      }

      void IProjectRasters.ExtractXcpA2LExportData(XcpA2lExportData exportData)
      {
         foreach (IProjectRaster raster in m_projectRaster)
         {
            raster.ExtractXcpA2LExportData(exportData);
         }
      }

      void IProjectRasters.PopulateXcpA2lExportData(XcpA2lExportData exportData)
      {
         foreach (IProjectRaster raster in m_projectRaster)
         {
            raster.PopulateXcpA2lExportData(exportData);
         }
      }



      IProjectRaster IProjectRasters.CreateProjectRaster()
      {
         // The new ID is one above the highest ID in use, not the count. With IDs 1, 4 and 2 the
         // new raster gets 5, and an empty list gives 1. Gaps left by removed rasters are not
         // reused.
         uint highestUsedID = 0;

         foreach (IProjectRaster raster in m_projectRaster)
         {
            if (raster.ID > highestUsedID)
            {
               highestUsedID = raster.ID;
            }
         }

         ++highestUsedID;

         IProjectRaster projectRaster = new ProjectRaster(highestUsedID, this);

         ((IModifiable)projectRaster).ModificationController.Parent = this;

         m_projectRaster.Add(projectRaster);

         m_modificationController.Modified = true;

         ((IProjectRasters)this).PlausibilityCheck();

         return projectRaster;
      }

      void IProjectRasters.AddProjectRaster(IList<IProjectRaster> projectRasters)
      {
         if (projectRasters == null || projectRasters.Count == 0)
         {
            return;
         }

         foreach (IProjectRaster projectRaster in projectRasters)
         {
            // Contains goes through the elements' Equals, which for ProjectRaster means the same
            // ID and the same name ignoring case; such rasters are skipped. A non-empty input
            // marks the collection modified even if every element was skipped.
            if (!m_projectRaster.Contains(projectRaster))
            {
               ((IModifiable)projectRaster).ModificationController.Parent = this;
               m_projectRaster.Add(projectRaster);
            }
         }

         m_modificationController.Modified = true;

         ((IProjectRasters)this).PlausibilityCheck();
      }

      void IProjectRasters.RemoveProjectRasters(IList<IProjectRaster> projectRasters)
      {
         if (projectRasters.Count == 0)
         {
            return;
         }

         IConfigList configurations = m_projectData.Project.Configurations;

         foreach (var config in configurations)
         {
            // Config rasters that point at the rasters being removed are taken out of every
            // configuration first, so no configuration still refers to a project raster missing
            // from the list. ToList fixes the selection before RemoveConfigRaster changes the
            // collection.
            var removeRasters = config.ConfigData.ConfigRasters.ConfigRaster.Where(r => projectRasters.Contains(r.ProjectRaster)).ToList();
            config.ConfigData.ConfigRasters.RemoveConfigRaster(removeRasters);
            config.ConfigData.ConfigRasters.PlausibilityCheck();
         }

         foreach (IProjectRaster projectRaster in projectRasters)
         {
            m_projectRaster.Remove(projectRaster);
         }

         ((IProjectRasters)this).PlausibilityCheck();

         m_modificationController.Modified = true;
      }

      void IProjectRasters.PlausibilityCheck()
      {
         foreach (IConfiguration Configuration in m_projectData.Project.Configurations)
         {
            Configuration.ConfigData.ConfigRasters.PlausibilityCheck();
         }
      }

      Boolean IProjectRasters.Valid
      {
         get
         {
            // An empty configuration list yields true. The first configuration whose ConfigRasters
            // report invalid ends the loop with false.
            foreach (IConfiguration Configuration in m_projectData.Project.Configurations)
            {
               if (!Configuration.ConfigData.ConfigRasters.Valid)
               {
                  return false;
               }
            }
            return true;
         }
      }

      void IProjectRasters.SolvePriorityConflict(IConfigRasters configRasters)
      {
         // BeginModification and EndModification bracket the many priority changes the mapping
         // makes.
         m_modificationController.BeginModification();

         IConfiguration configuration = configRasters.ConfigData.Configuration;

         // The mapping gets its own array copy of the config rasters.
         IConfigRaster[] configRasterArray = new List<IConfigRaster>(configRasters.ConfigRaster).ToArray();
         var traceMappingAlgorithm = configuration.ModelData.TraceMappingAlgorithm;
         var traceByValueUsed = configuration.ConfigData.Triggers.TraceTriggerByValue;

         RasterPriorityMapping mapping = new RasterPriorityMapping(
            configRasterArray, traceMappingAlgorithm, traceByValueUsed);

         // Priorities are set inside a PlausibilityCheckSuppressor, and the check runs once
         // afterwards. Example with timing mapping and trace by value: trace rasters get priority
         // 1, then non-trace rasters get 2, 3 and so on by descending RasterMinTime, so min times
         // of 10000 and 1000 get 2 and 3.
         mapping.MappRasterPriorities();

         ((IProjectRasters)this).PlausibilityCheck();

         m_modificationController.EndModification();
      }
      #endregion
   }

   /// <summary>
   /// Ascending priority compare.
   /// </summary>
   internal class ProjectRasterAscendingPriorityComparer : IComparer<IProjectRaster>
   {
      /// <summary>
      /// Sorts by Priority ascending. Equal priorities compare as 0, so their relative order is
      /// left to the sort algorithm.
      /// </summary>
      public int Compare(IProjectRaster x, IProjectRaster y)
      {
         return x.Priority.CompareTo(y.Priority);
      }
   }
}
