using System;
using DORSAVEL.XCT.BLC.Project;
using FunctionLibrary;

namespace DORSAVEL.XCT.BLC.Project
{
   /// <summary>
   /// ProjectRaster
   /// </summary>
   internal class ProjectRaster : IProjectRaster, IModifiable
   {
      #region Member variables

      /// <summary>
      /// Captured once at construction so the hash never changes when ID or Name are edited later,
      /// which keeps the raster findable in hashed collections.
      /// </summary>
      private readonly int m_hashCode;

      private uint m_id;
      private ModificationController m_modificationController;
      private string m_name;
      private uint m_priority;
      private string m_errorMessage;
      private string m_warningMessage;
      private readonly IProjectRasters m_projectRasters;

      private bool m_daqPackedModeEnabled;
      private uint m_daqPackedModeSampleCount;
      /// <summary>
      /// Default cycle time, in the same microsecond unit that GetRasterMinTime returns.
      /// </summary>
      private ulong m_rasterMinTime = 1000;

      #endregion

      #region Construction

      /// <summary>
      /// Standard constructor with id.
      /// </summary>
      /// <param name="id">raster's id</param>
      public ProjectRaster(uint id, IProjectRasters projectRasters)
      {
         m_projectRasters = projectRasters;
         // Calls the overridden GetHashCode before m_hashCode is set, so it returns the field's
         // default value and every raster gets the same hash code; Equals still decides identity.
         m_hashCode = GetHashCode();

         Initialize();

         Fill(id);
      }

      /// <summary>
      /// Constructor with a2l object.
      /// </summary>
      /// <param name="ohiRaster">ohiRaster</param>
      public ProjectRaster(RASTERSRASTER ohiRaster, IProjectRasters projectRasters)
      {
         m_projectRasters = projectRasters;
         m_hashCode = GetHashCode();

         Initialize();

         Fill(ohiRaster);
      }

      #endregion

      #region IModifiable Members

      IModificationController IModifiable.ModificationController
      {
         get { return m_modificationController; }
      }

      #endregion

      #region IRaster Members

      IProjectRasters IProjectRaster.ProjectRasters
      {
         get { return m_projectRasters; }
      }

      uint IProjectRaster.ID
      {
         get
         {
            return m_id;
         }
         set
         {
            if (m_id != value)
            {
               m_id = value;
               ((IModifiable)this).ModificationController.Modified = true;
            }
         }
      }

      string IProjectRaster.Name
      {
         get
         {
            return m_name;
         }
         set
         {
            // Compares the untrimmed new value, but stores the trimmed one, so a name differing
            // only in surrounding blanks still goes through the uniqueness check.
            if (!m_name.Equals(value))
            {
               if (IsUnique(value))
               {
                  // Trimming happens only after IsUnique has compared the trimmed forms, so the
                  // stored name and the compared name agree.
                  m_name = value.Trim();
                  // Any name change can affect every configuration that references this raster, so
                  // all configurations are rechecked.
                  m_projectRasters.PlausibilityCheck();
                  ((IModifiable)this).ModificationController.Modified = true;
               }
               else
               {
                  // A duplicate name is rejected without throwing; the old name stays and only a
                  // warning is logged.
                  ServiceProxy.Logging.AddEntry(string.Format(ServiceProxy.ResourceService.LoadString("Text.Raster.ProjectRaster.DuplicateName"), value), DORSAVEL.XCT.ASC.Logging.LoggingLevel.Warning);
               }
            }
         }
      }

      uint IProjectRaster.Priority
      {
         get
         {
            return m_priority;
         }
         set
         {
            if (m_priority != value)
            {
               m_priority = value;
               m_projectRasters.PlausibilityCheck();
               ((IModifiable)this).ModificationController.Modified = true;
            }
         }
      }

      /// <summary>
      /// Writes the priority without the project-wide plausibility run, so several priorities can
      /// be changed in a row before a single check is made.
      /// </summary>
      uint IProjectRaster.PriorityNoPlausiCheck
      {
         set
         {
            if (m_priority != value)
            {
               m_priority = value;
               ((IModifiable)this).ModificationController.Modified = true;
            }
         }
      }

      ulong IProjectRaster.RasterMinTime
      {
         get
         {
            return m_rasterMinTime;
         }
         set
         {
            if (m_rasterMinTime != value)
            {
               m_rasterMinTime = value;
               // Timer triggers of config rasters that point at this raster must follow the new
               // cycle time before the plausibility check sees them.
               UpdateReferencingConfigRasterTimerTriggerTime(m_rasterMinTime);
               m_projectRasters.PlausibilityCheck();
               ((IModifiable)this).ModificationController.Modified = true;
            }
         }
      }

      string IProjectRaster.ErrorMessage
      {
         get { return m_errorMessage; }
         set { m_errorMessage = value; }
      }

      string IProjectRaster.WarningMessage
      {
         get { return m_warningMessage; }
         set { m_warningMessage = value; }
      }

      bool IProjectRaster.DaqPackedModeEnabled
      {
         get { return m_daqPackedModeEnabled; }
         set
         {
            if (m_daqPackedModeEnabled != value)
            {
               m_daqPackedModeEnabled = value;
               m_projectRasters.PlausibilityCheck();
               ((IModifiable)this).ModificationController.Modified = true;
            }
         }
      }

      uint IProjectRaster.DaqPackedModeSampleCount
      {
         get
         {
            return m_daqPackedModeSampleCount;
         }
         set
         {
            if (m_daqPackedModeSampleCount != value)
            {
               m_daqPackedModeSampleCount = value;
               m_projectRasters.PlausibilityCheck();
               ((IModifiable)this).ModificationController.Modified = true;
            }
         }
      }

      void IProjectRaster.ExtractData(RASTERSRASTER ohiRaster)
      {
         // The cycle time is always written in unit 0, so MINIMAL_PERIOD_NO carries the raw
         // microsecond value and GetRasterMinTime reads it back unchanged.
         ohiRaster.CSE_UNIT = 0;
         // The unchecked cast keeps only the low 32 bits; a cycle time above uint.MaxValue
         // microseconds is written truncated.
         ohiRaster.MINIMAL_PERIOD_NO = unchecked((uint)m_rasterMinTime);
         ohiRaster.RASTER_NAME = m_name;
         ohiRaster.QP_BLOB = new RASTERSRASTERQP_BLOB();
         ohiRaster.QP_BLOB.RASTER_ID = m_id;
         ohiRaster.QP_BLOB.RASTER_PRIORITY = m_priority;
         ohiRaster.QP_BLOB.RASTER_MIN_TIME = unchecked((uint)m_rasterMinTime);
      }

      void IProjectRaster.ExtractXcpA2LExportData(FunctionLibrary.XcpA2lExportData exportData)
      {
         if (m_daqPackedModeEnabled)
         {
            XcpDaqPackedModeData packedModeData = new XcpDaqPackedModeData();
            packedModeData.SampleCount = m_daqPackedModeSampleCount;

            exportData.AddXcpPackedModeConfig(m_name, packedModeData);
         }
      }

      void IProjectRaster.PopulateXcpA2lExportData(XcpA2lExportData exportData)
      {
         // Packed mode is cleared first, so a raster missing from the export data ends up
         // disabled; its sample count is left as it was.
         m_daqPackedModeEnabled = false;

         XcpDaqPackedModeData packedModeData = exportData.Find(m_name);

         if (packedModeData != null)
         {
            m_daqPackedModeEnabled = true;
            m_daqPackedModeSampleCount = packedModeData.SampleCount;
         }
      }

      void IProjectRaster.ApplyValues(RASTERSRASTER ohiRaster)
      {
         Fill(ohiRaster);
         // Re-reading from the file can change the cycle time, so dependent timer triggers are
         // brought in line as with the property setter.
         UpdateReferencingConfigRasterTimerTriggerTime(m_rasterMinTime);
      }
      #endregion

      #region Methods

      /// <summary>
      /// Does an internal initialization of the object.
      /// There will be the modification controller initialized.
      /// </summary>
      private void Initialize()
      {
         m_modificationController = new ModificationController();
         m_modificationController.Owner = this;
      }

      /// <summary>
      /// Fills the raster with data.
      /// The constructor will call this method.
      /// </summary>
      /// <param name="id">id</param>
      private void Fill(uint id)
      {
         // A GUID suffix gives a fresh raster a name that cannot collide with an existing one
         // before the user renames it.
         m_name = "Raster_" + Guid.NewGuid().ToString();
         m_id = id;
      }

      /// <summary>
      /// Fills the raster with values from a2lData.
      /// </summary>
      /// <param name="ohiRaster">ohiRaster</param>
      private void Fill(RASTERSRASTER ohiRaster)
      {
         m_name = ohiRaster.RASTER_NAME;
         m_id = ohiRaster.QP_BLOB.RASTER_ID;
         m_priority = ohiRaster.QP_BLOB.RASTER_PRIORITY;
         m_rasterMinTime = GetRasterMinTime(ohiRaster);
      }

      /// <summary>
      /// Checks if the value will create a duplicate name in the data management folder.
      /// </summary>
      /// <param name="value">The name to ask the data management folder</param>
      /// <returns>False if a name is already exist in the folder, true otherwise.</returns>
      /// <remarks>Check will not use the name string of this object, for comparing,
      /// therefore even creating something like "RasterName" will be a duplicate
      /// name (case insensitive).</remarks>
      private bool IsUnique(string value)
      {
         foreach (IProjectRaster projectRaster in m_projectRasters.ProjectRaster)
         {
            // The raster itself is skipped by ID, so renaming to its own name in other letter case
            // is not a conflict.
            if (projectRaster.ID != this.m_id)
            {
               if (projectRaster.Name.Trim().Equals(value.Trim(), StringComparison.OrdinalIgnoreCase))
               {
                  return false;
               }
            }
         }

         return true;
      }

      /// <summary>
      /// Changes the time of the referencing
      /// config -> daq -> config [0..n]raster -> config [0..n]raster_event -> trigger : timerTrigger
      /// to the same value as m_RasterMinTime .
      /// </summary>
      /// <param name="rasterMinTime"> Min time of the raster to be set to the trigger</param>
      private void UpdateReferencingConfigRasterTimerTriggerTime(ulong rasterMinTime)
      {
         foreach (IConfiguration Configuration in m_projectRasters.ProjectData.Project.Configurations)
         {
            foreach (IConfigRaster configRaster in Configuration.ConfigData.ConfigRasters.ConfigRaster)
            {
               if (configRaster.Trigger is ITimerTrigger && configRaster.ProjectRaster == this)
               {
                  ((ITimerTrigger)configRaster.Trigger).Time = rasterMinTime;
               }
            }
         }
      }

      /// <summary>
      /// Get the cycle time of the raster from the ohiRaster file.
      /// The logic applies for an ECU file which has migrated from a 1.1 project.
      /// Currently the max accepted cse unit is 10, if it is greater than 10 then a warning is logged.
      /// </summary>
      /// <param name="ohiRaster">the raster which needs the cycle time</param>
      /// <returns>The calculated cycletime in us</returns>
      private ulong GetRasterMinTime(RASTERSRASTER ohiRaster)
      {
         ulong ret = 0;
         uint cse_unit = ohiRaster.CSE_UNIT;

         // Units above 10 are not mapped; the stored QP_BLOB time is used as is and a warning is
         // logged.
         if (ohiRaster.CSE_UNIT > 10)
         {
            ServiceProxy.Logging.AddResourceEntry("Text.A2LParsing.Raster.InvalidCSEUnit", DORSAVEL.XCT.ASC.Logging.LoggingLevel.Warning, new object[] { ohiRaster.RASTER_NAME, cse_unit, ohiRaster.QP_BLOB.RASTER_MIN_TIME });
            return ohiRaster.QP_BLOB.RASTER_MIN_TIME;
         }

         switch (cse_unit)
         {
            // Each unit scales the period to microseconds; for example unit 3 with period 5 gives
            // 5 * 1000 = 5000.
            case 0:
               ret = ohiRaster.MINIMAL_PERIOD_NO;
               break;
            case 1:
               // The period is a uint, so for units 1 to 8 the multiplication runs in 32 bits
               // before widening and can wrap, for example 5000 * 1000000 in unit 6.
               ret = ohiRaster.MINIMAL_PERIOD_NO * 10;
               break;
            case 2:
               ret = ohiRaster.MINIMAL_PERIOD_NO * 100;
               break;
            case 3:
               ret = ohiRaster.MINIMAL_PERIOD_NO * 1000;
               break;
            case 4:
               ret = ohiRaster.MINIMAL_PERIOD_NO * 10000;
               break;
            case 5:
               ret = ohiRaster.MINIMAL_PERIOD_NO * 100000;
               break;
            case 6:
               ret = ohiRaster.MINIMAL_PERIOD_NO * 1000000;
               break;
            case 7:
               ret = ohiRaster.MINIMAL_PERIOD_NO * 10000000;
               break;
            case 8:
               ret = ohiRaster.MINIMAL_PERIOD_NO * 60000000;
               break;
            case 9:
               ret = ohiRaster.MINIMAL_PERIOD_NO * 3600000000ul;
               break;
            case 10:
               ret = ohiRaster.MINIMAL_PERIOD_NO * 86400000000ul;
               break;
         }

         // When the blob carries a time that disagrees with the computed one, the blob value wins;
         // 0 in the blob means it is absent.
         if (ohiRaster.QP_BLOB.RASTER_MIN_TIME != 0 && !ret.Equals(ohiRaster.QP_BLOB.RASTER_MIN_TIME))
         {
            ServiceProxy.Logging.AddResourceEntry("Text.A2LParsing.Raster.DifferentCSEUnit", DORSAVEL.XCT.ASC.Logging.LoggingLevel.Warning, new object[] { ret, ohiRaster.RASTER_NAME, ohiRaster.QP_BLOB.RASTER_MIN_TIME });
            ret = ohiRaster.QP_BLOB.RASTER_MIN_TIME;
         }
         return ret;
      }
      #endregion

      #region Equals and GetHashCode impl

      /// <summary>
      /// Returns a value indicating whether this instance is equal
      /// to the specified object.
      /// </summary>
      /// <param name="obj">obj</param>
      /// <returns>true if equals, false otherwise</returns>
      public override bool Equals(object obj)
      {
         IProjectRaster raster = obj as IProjectRaster;

         // Equality is ID plus case-insensitive name, matching how IsUnique and GetProjectRaster
         // compare names.
         return raster != null &&
           m_id.Equals(raster.ID) &&
           m_name.Equals(raster.Name, StringComparison.OrdinalIgnoreCase);
      }

      /// <summary>
      /// Gets an integer that is ready for use in hashtables.
      /// </summary>
      /// <returns>An integer that is ready for use in hashtables.</returns>
      public override int GetHashCode()
      {
         return m_hashCode;
      }
      #endregion
   }
}
