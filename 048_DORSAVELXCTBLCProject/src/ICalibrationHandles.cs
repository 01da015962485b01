using System;
using System.Collections.Generic;

using DORSAVEL.XCT.BLC.Model;

namespace DORSAVEL.XCT.BLC.Project
{
   /// <summary>
   /// A collection of handles that also follows memory layout table changes.
   /// </summary>
   public interface ICalibrationHandles : 
      ICollection<ICalibrationHandle>, IModifiable, IMemoryLayoutTableDependent
   {
      event CalibrationHandlesEventHandler AfterCalibrationHandlesChanged;
      event CalibrationHandlesEventHandler AfterLertVersionChanged;

      IProjectData ProjectData { get; }
      bool Valid { get; }
      string DownloadMessage { get; set; }
      IMcu ActiveMcu { get; set; }
      /// <summary>
      /// A set, so activating the same version twice keeps one entry.
      /// </summary>
      HashSet<LertVersions> ActiveLertVersions { get; }

      /// <summary>
      /// The version 2 and 3 data and the version 4 flash-range data are kept side by side.
      /// </summary>
      ILertV3ConfigData LertV3ConfigData { get; }
      ILertV2ConfigData LertV2ConfigData { get; }
      IFlashRangeSpecificEmuConfigData LertV4ConfigData { get; }
      IFixedFlashRangeSpecificHandler FixedFlashRangeSpecificHandler { get; }

      /// <summary>
      /// Index-based access that sits alongside the ICollection members.
      /// </summary>
      ICalibrationHandle this[int index] { get; }
      bool SupportsDynamicHandles { get; }
      bool DataFlashCompletelyCovered { get; }

      /// <summary>
      /// useForDownload selects the download form of the data.
      /// </summary>
      void ExtractData(ETK_XETK_DATA ohiData, bool useForDownload);
      void Populate(ETK_XETK_DATA ohiData);
      /// <summary>
      /// The version is tracked in ActiveLertVersions.
      /// </summary>
      void ActivateLertVersion(LertVersions version);
      void DeactivateLertVersion(LertVersions version);

      /// <summary>
      /// Creates a conditional download action fpr each calibration handle
      /// The conditional action is used whenever the calibration handle is found to be set above the physical flash limit (2MB) toswitch to an raised flash limit
      /// step 1 - set the lower calibration range flash limit register to max flash size (raise flash limit) (action overrides one entry of the download sequence)
      /// step 2 - add an additional flash range specific action to copy to data from address a to addess b
      /// It is expected that the model data has been already populated.
      /// The method shall be called after the model data is applied.
      /// </summary>
      void CreateConditionalActions();

      /// <summary>
      /// Finds a handle by its original address.
      /// </summary>
      ICalibrationHandle GetCalibrationHandle(UInt64 originalAddress);

      /// <summary>
      /// Searches active handles only. The address may fall anywhere inside a handle, not just at
      /// its start.
      /// </summary>
      ICalibrationHandle GetContainingActiveCalibrationHandle(UInt64 address);

      /// <summary>
      /// Fills the collection from the handles the model defines.
      /// </summary>
      void FillUpWithModelData(IFixedOverlaySegment[] modelHandles);
      /// <summary>
      /// Tells whether the handles fit the configuration models.
      /// </summary>
      bool CheckAgainstConfigurationModels();

      /// <summary>
      /// Sets each handle's Status and the collection's Valid.
      /// </summary>
      void CheckPlausibility();
      /// <summary>
      /// Method is used, to check if the configuration can be downloaded to the ECU! The underly problem is that in any case, only active calibration handles 
      /// are downloaded to the ECU. During calibration time, it might be that the correlation between handlenumber and memory range on the ecu
      /// is corrupted.
      /// </summary>
      /// <returns>Error message containing the information that there an activ handle which is outside the calibration area.</returns>
      string CheckConfigDownloadValidity();

      /// <summary>
      /// Resets one handle to default. ResetAllHandles does this for every handle.
      /// </summary>
      void ResetHandle(ICalibrationHandle handle);
      void ResetAllHandles();
      /// <summary>
      /// fixedConfiguration selects between fixed and dynamic assignment.
      /// </summary>
      void AutoAssignHandles(bool fixedConfiguration);

      /// <summary>
      /// Creates a new calibration handle  and adds it to the collection of <see cref="ICalibrationHandle"/>.
      /// </summary>
      /// <returns></returns>
      ICalibrationHandle CreateNewCalibrationHandle();

      /// <summary>
      /// Returns false when the handle was not in the collection.
      /// </summary>
      bool RemoveCalibrationHandle (ICalibrationHandle handle);
      /// <summary>
      /// Orders handles by handle number. Sort takes any comparer instead.
      /// </summary>
      void SortByHandle ();

      /// <summary>
      /// Replaces the handles with the defaults of the given version.
      /// </summary>
      void LoadDefaultHandles (LertVersions defaultVersion);


      /// <summary>
      /// Converts the entries of V3 emulation ranges to fixed size.<br />
      /// IMPORTANT: Never call this method when calibration handles were already populated, 
      /// because populating calibration handles will overwrite the V3 emulation range entries 
      /// with the values coming from OHI (which does not contain the fixed data).
      /// </summary>
      void ConvertLertV3EmuRangesToFixedSize ();

      /// <summary>
      /// Flash-range counterpart of the V3 conversion above.
      /// </summary>
      void ConvertFlashRangeSpecificToFixedSize ();

      /// <summary>
      /// Returns <c>true</c> if the project is based on a fixed configuration, otherwise returns <c>false</c>.<br />
      /// (This method is a replacement for the property IModelData.FixedConfiguration)
      /// </summary>
      /// <returns></returns>
      bool IsFixedConfiguration ();

      /// <summary>
      /// True when the version is in ActiveLertVersions.
      /// </summary>
      bool IsLertVersionActive(LertVersions version);

      void Sort(IComparer<ICalibrationHandle> comparer);
   }
}
