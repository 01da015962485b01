/*
 * Holds a project's offline DISTAB configuration and derives from it, for every raster in every
 * configuration, memory addresses, throughput rates, validity flags, messages and hardware
 * priorities. The constructor attaches the object to its parent. When the parent is project data
 * it also calls Initialize, which stores the project, subscribes to project events and runs
 * CheckPlausibility once. CheckPlausibility is the hub: for version 17 it runs the core, memory,
 * trigger and acquisition-range checks and the child objects' own checks, then assigns hardware
 * priorities and raises AfterPlausibilityChecked. Populate and ExtractData move the version and
 * the four child objects between this instance and the device data. Most public getters return
 * null, true or false unless version equals DYNAMIC_DISTAB_VERSION.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using DORSAVEL.XCT.ASC.Logging;
using FunctionLibrary;
using DORSAVEL.XCT.BLC.Model;

namespace DORSAVEL.XCT.BLC.Project
{
  /// <summary>
  /// This class contains the DISTAB17 offline configuration and the related actualized performance statistics
  /// </summary>
  public class DistabConfiguration : Modifiable, IDistabConfiguration
  {
    #region private consts
    /// <summary>
    /// API version of the dynamic DISTAB implementation
    /// </summary>
    public const uint DYNAMIC_DISTAB_VERSION = 17;
    /// <summary>
    /// Header size od the Distab17 output area
    /// </summary>
    private const uint EVENT_OUTPUT_AREA_DISTAB17_HEADER_SIZE = 8;
    /// <summary>
    /// Header size od the Distab17 config area for TDMs
    /// </summary>
    private const uint EVENT_CONFIG_AREA_DISTAB17_HEADER_SIZE_TDM = 8;
    #endregion

    #region fields
    /// <summary>
    /// The distab API version
    /// </summary>
    private uint version;
    /// <summary>
    /// Object containing a list of suported events for each ECU area
    /// </summary>
    private readonly EcuEventList ecuEventList;
    /// <summary>
    /// Object containing a list of suported ecu area definitions
    /// </summary>
    private readonly EcuAreasDefinitions ecuAreasDefinitions;
    /// <summary>
    /// Object containing the actualized performance statistics of an overall monitoring of a ECU
    /// </summary>
    private readonly OverallEcuPerformance overallPerformance;
    /// <summary>
    /// Object containing a list of supported ECU cores and their performance statistics
    /// </summary>
    private readonly CorePerformances corePerformances;
    /// <summary>
    /// The parent project
    /// </summary>
    private IProject project;
    /// <summary>
    /// Boolean which indicates that ETK device is used for data acquisition
    /// </summary>
    private bool etkUsed;
    /// <summary>
    /// Indicates that the distab memory usage has to be fixed or dynamic. This setting is independent of the distab API version and can be used for each distab API ver
    /// </summary>
    private bool fixedUsage;
    /// <summary>
    /// Indicates whether the fixed mode shall be forced to gain all distab memory for configuration in upload case
    /// </summary>
    private bool _forceFixedUsage;
    /// <summary>
    /// Name of the acquisition control type property used for the validity flags of the rasters
    /// </summary>
    private string ACQUISITION_CONTROL_TYPE_NAME = string.Format("{0}.AcquisitionControlType", typeof(IConfigRaster).FullName);
    #endregion

    #region public events
    /// <summary>
    /// Event which is usually fired at load time, when the asap2 file has been loaded and evaluated or if the user want to switch explicitly to
    /// an another distab version
    /// </summary>
    public event DistabConfigEventHandler AfterDistabVersionChanged;

    /// <summary>
    /// Event which is usually fired at load time, when the asap2 file has been loaded and evaluated or if the user want to switch explicitly to
    /// an another distab usage
    /// </summary>
    public event DistabConfigEventHandler AfterFixedUsageChanged;

    /// <summary>
    /// Indicates that the user wants to switch between static ans dynamic mode
    /// </summary>
    public event DistabConfigEventHandler ForceFixedDistabChanged;

    /// <summary>
    /// Event which is fired after plausibility check
    /// </summary>
    public event DistabConfigEventHandler AfterPlausibilityChecked;
    #endregion

    #region constructor
    /// <summary>
    /// Creates the distab configuration and attaches it to the parent project data
    /// </summary>
    /// <param name="parent"></param>
    public DistabConfiguration(IModifiable parent)
    {
      // Parent and owner are registered with the modification controller first, so the Modified
      // flags set later by the property setters go through a controller that already knows both.
      ModificationController.Parent = parent;
      ModificationController.Owner = this;
      // All four child objects are created whatever the version. The version-gated getters below
      // only hide them while version is not 17, so their content survives a switch away from 17
      // and back.
      ecuEventList = new EcuEventList(this);
      ecuAreasDefinitions = new EcuAreasDefinitions(this);
      overallPerformance = new OverallEcuPerformance(this);
      corePerformances = new CorePerformances(this);
      // Only a parent that is IProjectData supplies a project here. With any other parent the
      // project field stays null until Initialize is called, and members that walk
      // project.Configurations depend on it being set first.
      IProjectData projectData = parent as IProjectData;
      if (projectData != null)
      {
        Initialize(projectData.Project);
      }
    }
    #endregion

    #region public properties

    /// <summary>
    /// ETK Device is used for the data acquisition
    /// </summary>
    public bool IsETKUsed
    {
      [System.Diagnostics.DebuggerStepThrough]
      get
      {
        return etkUsed;
      }

      [System.Diagnostics.DebuggerStepThrough]
      set
      {
        // Plain assignment: unlike the other setters it raises no event and does not set Modified.
        // Populate sets the same field directly when the device data lists ETK devices.
        etkUsed = value;
      }
    }

    /// <summary>
    /// Version of distap API
    /// </summary>
    public uint Version
    {
      [System.Diagnostics.DebuggerStepThrough]
      get
      {
        return version;
      }
      set
      {
        // Only a real change does anything. Assigning the current value runs no check, fires no
        // event and leaves Modified untouched.
        if (version != value)
        {
          // CheckVersionSwitch runs before the field is written and can throw, so a rejected
          // switch leaves the old version in place and skips the trigger update and the event. It
          // tests the old value, so it can only block leaving version 17.
          CheckVersionSwitch();
          version = value;
          // Once the new version is stored, every configuration re-applies its trigger list to its
          // active triggers. Configurations whose ActiveTriggers is null are skipped.
          foreach (IConfiguration configuration in project.Configurations)
          {
            if(configuration.ConfigData.ActiveTriggers!=null)
              configuration.ConfigData.ActiveTriggers.ApplyUsedTriggers(configuration.ConfigData.Triggers);
          }
          // Modified is set before the event fires, so AfterDistabVersionChanged handlers already
          // see the object as changed.
          ModificationController.Modified = true;
          if (AfterDistabVersionChanged != null)
          {
            AfterDistabVersionChanged(this);
          }
        }
      }
    }
    /// <summary>
    /// Indicates whether the device memory usage shall be fixed or dynamic. Fix means that each triggers has a permanent own DISTAB buffer
    /// for multiple measurement configurartions. Now switching between multiple measurement configurartios is not needed. Dynamic means that multiple
    /// measurement configurartios can be used to evaluate more variables for more trace triggers then fixed triggers are in use. An upload switches the active configuration
    /// to the active flash configuration.
    /// </summary> 
    public bool FixedUsage
    {
      [System.Diagnostics.DebuggerStepThrough]
      get
      {
        return fixedUsage;
      }

      [System.Diagnostics.DebuggerStepThrough]
      set
      {
        // Same change-only pattern as Version but without a guard: any switch between fixed and
        // dynamic usage is accepted, marks the object modified and raises AfterFixedUsageChanged.
        if (fixedUsage != value)
        {          
          fixedUsage = value;
          ModificationController.Modified = true;

          if (AfterFixedUsageChanged != null)
          {
            AfterFixedUsageChanged(this);
          }
        }
      }
    }

    /// <summary>
    /// When this is true while an upload use case is active, CalculateDistab17AreaAddresses returns
    /// immediately and every raster keeps the addresses it already has.
    /// </summary>
    public bool ForceFixedUsage
    {
      [System.Diagnostics.DebuggerStepThrough]
      get
      {
        return _forceFixedUsage;
      }

      [System.Diagnostics.DebuggerStepThrough]
      set
      {
        if (_forceFixedUsage != value)
        {
          // The change-only pattern again: the field is written, Modified is set, then
          // ForceFixedDistabChanged is raised. Setting the same value does nothing.
          _forceFixedUsage = value;
          ModificationController.Modified = true;

          if (ForceFixedDistabChanged != null)
          {
            ForceFixedDistabChanged(this);
          }
        }
      }
    }

    /// <summary>
    /// Without a project it does nothing. While the current version is 17 it throws an
    /// ApplicationException for the first configuration that has rasters with a dynamic assignment,
    /// formatting the resource text with that configuration's Identifier. Any other current version
    /// passes without checking.
    /// </summary>
    private void CheckVersionSwitch()
    {
      if (project != null)
      {
        if (version == DYNAMIC_DISTAB_VERSION)
        {
          foreach (IConfiguration configuration in project.Configurations)
          {
            IConfigRaster[] assignedRasters = configuration.ConfigData.ConfigRasters.GetDynamicAssignedRaster();
            if (assignedRasters != null && assignedRasters.Length > 0)
            {
              throw new ApplicationException(string.Format(ServiceProxy.ResourceService.LoadString("Text.DistabConfiguration.RastersContainDynamicAssignment"), configuration.Identifier));
            }
          }
        }
      }
    }

    /// <summary>
    /// ECU EventList     
    /// </summary>
    public IEcuEventList EcuEventList
    {
      [System.Diagnostics.DebuggerStepThrough]
      get
      {
        // Gated on the exact value 17, so for any other version, including 0, callers receive null
        // and must test for it. The same rule holds for the three getters that follow.
        if (version == DYNAMIC_DISTAB_VERSION)
        {
          return ecuEventList;
        }
        else
        {
          return null;
        }
      }
    }

    /// <summary>
    /// ECU area definitions
    /// </summary>
    public IEcuAreasDefinitions EcuAreasDefinitions
    {
      [System.Diagnostics.DebuggerStepThrough]
      get
      {
        if (version == DYNAMIC_DISTAB_VERSION)
        {
          return ecuAreasDefinitions;
        }
        else
        {
          return null;
        }
      }
    }

    /// <summary>
    /// Statistics of actuell performance of the overall monitoring
    /// </summary>
    public IOverallEcuPerformance OverallEcuPerformance
    {
      [System.Diagnostics.DebuggerStepThrough]
      get
      {
        if (version == DYNAMIC_DISTAB_VERSION)
        {
          return overallPerformance;
        }
        else
        {
          return null;
        }
      }
    }

    /// <summary>
    /// Object containing all ECU cores and ECU core performances
    /// </summary>
    public ICorePerformances CorePerformances
    {
      [System.Diagnostics.DebuggerStepThrough]
      get
      {
        if (version == DYNAMIC_DISTAB_VERSION)
        {
          return corePerformances;
        }
        else
        {
          return null;
        }
      }
    }

    /// <summary>
    /// Indicates the usage of the multiple ECU area feature.
    /// </summary>
    public bool MultipleDistabMode
    {
      get
      {
        // False only in one case: exactly one ECU area and its memory id is Id16. Zero areas, two
        // or more areas, or a single area with any other id all count as multiple mode. Example:
        // one Id16 area gives false, one area with another id gives true.
        return ecuAreasDefinitions.EcuAreas.Count == 1 && ecuAreasDefinitions.EcuAreas[0].DistabMemId == EDistabMemId.Id16 ?
               false : true;
      }
    }

    /// <summary>
    /// Indicates whether the multiple ETK distab feature is supported or not.
    /// </summary>
    public bool MultipleDistabSupported
    {
      get
      {
        // True only if every configuration has the whole chain ModelData, VisualParameters, Distab
        // and DISTAB17, and the chain reports multiple ECU areas as supported. A null link or a
        // false flag in any configuration gives false. A project with no configurations gives
        // true.
        foreach (IConfiguration configuration in project.Configurations)
        {
          if (configuration == null || configuration.ModelData == null || configuration.ModelData.VisualParameters == null || configuration.ModelData.VisualParameters.Distab == null || configuration.ModelData.VisualParameters.Distab.DISTAB17 == null 
              || configuration.ModelData.VisualParameters.Distab.DISTAB17.IsMultipleEcuAreasSupported == false)
          {
            return false;
          }
        }
        return true;
      }
    }

    /// <summary>
    /// Calculates the statistics of the actual data rates to check limits by fixed memory layout
    /// </summary>
    public void CalculateDistab17FixedPerformanceStatistics(IConfigRaster configRaster)
    {
      // Only trace rasters, and rasters whose use_supplementary_distab feature equals the string
      // "true", carry a DISTAB whose rates are computed. Other rasters are left untouched.
      if (configRaster.AcquisitionControlType == EAcquisitionControl.Trace ||
          configRaster.GetRasterFeature("use_supplementary_distab") == "true")
      {
        // In dynamic usage nothing is written, so the DISTAB performance values keep whatever was
        // last stored in them.
        if (FixedUsage)
        {
          var currentDistab = configRaster.AcquisitionControlData as IDISTAB;
          if (currentDistab != null)
          {
            // A zero RasterMinTime would be a divisor of zero, so both rates are set to zero
            // instead.
            if (configRaster.ProjectRaster.RasterMinTime != 0)
            {
              // headerLength holds OutputLength minus the 8-byte output header. An OutputLength of
              // 8 or less yields 0 rather than wrapping around in the unsigned subtraction.
              uint headerLength = currentDistab.OutputLength > EVENT_OUTPUT_AREA_DISTAB17_HEADER_SIZE ? currentDistab.OutputLength - EVENT_OUTPUT_AREA_DISTAB17_HEADER_SIZE : 0;
              // Both rates are the count times 1,000,000 divided by RasterMinTime, in 64-bit
              // integer arithmetic. Example: Length 20, OutputLength 72 and RasterMinTime 10,000
              // give 20,000,000 / 10,000 = 2,000 variables and 64,000,000 / 10,000 = 6,400 bytes
              // per second.
              currentDistab.Performance.VariablesPerSecond = (currentDistab.Length * 1000000ul) / configRaster.ProjectRaster.RasterMinTime;
              currentDistab.Performance.BytesPerSecond = (headerLength * 1000000ul) / configRaster.ProjectRaster.RasterMinTime;
            }
            else
            {
              currentDistab.Performance.VariablesPerSecond = 0;
              currentDistab.Performance.BytesPerSecond = 0;
            }
          }
        }
      }
    }

    /// <summary>
    /// Calculates the addresses in memory for static configuration.
    /// </summary>
    void CalculateDistab17FixedAreaAdresses()
    {
      //This code will only be called if the memory layout is fixed.
      //No multiple distab shall be supported -> Only the global ECU area is taken into account in the following.
      IEcuAreaDefinitions ecuArea = ecuAreasDefinitions.GlobalEcuArea;
      // Two cursors start at the global ECU area's config and output start addresses and move
      // forward once per raster. Each raster's TDM or DISTAB receives the current cursor values as
      // its addresses.
      ulong curConfigAreaRasterAddress = ecuArea.ConfigAreaStartAddress;
      ulong curOutputAreaRasterAddress = ecuArea.OutputAreaStartAddress;

      // The cursors are not reset between configurations, so the rasters of all configurations are
      // laid out one after another in one shared config block and one shared output block.
      foreach (IConfiguration configuration in project.Configurations)
      {
        //Sort the rasters by its IDs (=priority). This sort mode is important because of mapped output memory.
        List<IConfigRaster> orderedRasters = configuration.ConfigData.ConfigRasters.ConfigRaster.OrderBy(x => x.ProjectRaster.ID).ToList();

        foreach (IConfigRaster configRaster in orderedRasters)
        {
          // Rasters are placed only for version 17 or higher. For lower versions neither cursor
          // moves and no addresses are written.
          if (Version >= DYNAMIC_DISTAB_VERSION)
          {
            // Both sizes start at zero, so a raster that is neither timer nor DISTAB-carrying, or
            // whose DISTAB is incomplete, reserves no config memory, and the next raster starts at
            // the same config address.
            ulong configAreaMemoryUsed = 0;
            ulong configAreaDataLength = 0;

            // A timer raster reserves the fixed 8-byte TDM header in the config area and reports 8
            // as its output length. Precondition: a timer raster's AcquisitionControlData is an
            // ITDM, because the cast result is used directly.
            if (configRaster.AcquisitionControlType == EAcquisitionControl.Timer)
            {
              configAreaMemoryUsed = EVENT_CONFIG_AREA_DISTAB17_HEADER_SIZE_TDM;
              configAreaDataLength = EVENT_CONFIG_AREA_DISTAB17_HEADER_SIZE_TDM;
              ITDM currentTDM = configRaster.AcquisitionControlData as ITDM;
              currentTDM.HeaderAddress = curConfigAreaRasterAddress;
              currentTDM.OutputAddress = curOutputAreaRasterAddress;
              currentTDM.OutputLength = (uint)configAreaDataLength;
            }
            // This is not an else branch. A timer raster with the supplementary feature is also
            // checked here, and if its data is also an IDISTAB with non-zero lengths, those sizes
            // replace the TDM sizes for the cursor moves.
            if (configRaster.AcquisitionControlType == EAcquisitionControl.Trace ||
                configRaster.GetRasterFeature("use_supplementary_distab") == "true")
            {
              var currentDistab = configRaster.AcquisitionControlData as IDISTAB;
              // A DISTAB with zero Length or OutputLength keeps its previous addresses and adds
              // nothing to the config cursor, but its performance statistics are still recomputed
              // just below.
              if (currentDistab != null && currentDistab.Length != 0 && currentDistab.OutputLength != 0 && ecuArea != null)
              {
                // The config area consumption comes from the ECU area's GetConfigAreaMemory for
                // the DISTAB length. The output size is the raw OutputLength and is aligned only
                // when the output cursor is advanced.
                configAreaMemoryUsed = ecuArea.GetConfigAreaMemory(currentDistab.Length);

                //the sum of configAreaSize means the overall distab memory size
                configAreaDataLength = currentDistab.OutputLength;

                currentDistab.Address = curConfigAreaRasterAddress;
                currentDistab.OutputAddress = curOutputAreaRasterAddress;
              }
              CalculateDistab17FixedPerformanceStatistics(configRaster);
            }
            // start the next trigger at a new Distab and output address increment curConfigAreaRasterAddress by configAreaMemoryUsed 
            curConfigAreaRasterAddress += configAreaMemoryUsed;
            // The config cursor advances by the unaligned config memory amount, the output cursor
            // by the Align_Bytes result of the output length. The sums of these steps are the
            // overall memory taken in each area.
            ulong outputLengthAligned = ecuArea.Align_Bytes(configAreaDataLength);

            //the sum of aligned outputLengths means the overall output memory size
            curOutputAreaRasterAddress += outputLengthAligned;
          }
        }
      }
    }

    /// <summary>
    /// Calculates the addresses in memory for dynamic configuration.
    /// </summary>
    void CalculateDistab17DynamicAreaAdresses()
    {
      // In dynamic or multiple-area mode no real placement happens here. Every TDM and DISTAB of a
      // version-17 raster gets zero for both addresses, and TDMs also get a zero output length
      // instead of the 8 used in fixed mode.
      foreach (IConfiguration configuration in project.Configurations)
      {
        IList<IConfigRaster> configRasterList = configuration.ConfigData.ConfigRasters.ConfigRaster;
        foreach (IConfigRaster configRaster in configRasterList)
        {
          // The version is read through the raster's ProjectRaster, ProjectRasters and ProjectData
          // chain rather than from this instance's field.
          uint distabVersion = configRaster.ProjectRaster.ProjectRasters.ProjectData.DistabConfiguration.Version;
          if (distabVersion >= DYNAMIC_DISTAB_VERSION)
          {
            if (configRaster.AcquisitionControlType == EAcquisitionControl.Timer)
            {
              // As in the fixed path, timer rasters must carry ITDM data, since the cast result is
              // written to without a check.
              ITDM currentTDM = configRaster.AcquisitionControlData as ITDM;

              currentTDM.HeaderAddress = 0x00000000u;
              currentTDM.OutputAddress = 0x00000000u;
              currentTDM.OutputLength = 0;
            }
            if (configRaster.AcquisitionControlType == EAcquisitionControl.Trace ||
                configRaster.GetRasterFeature("use_supplementary_distab") == "true")
            {
              var currentDistab = configRaster.AcquisitionControlData as IDISTAB;
              if (currentDistab != null)
              {
                currentDistab.OutputAddress = 0x00000000u;
                currentDistab.Address = 0x00000000u;
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Main method for distab17-memory-allocation.
    /// </summary>
    public void CalculateDistab17AreaAddresses()
    {
      // For "Seed and key protected read" upload case the fixed mode shall be forced
      // => The distab message is obtained from the ECU and so the actual memory layout
      if (ForceFixedUsage && UploadUseCase.Active)
        return;
      // The PlausibilityCheckSuppressor is created for the span of the address writes and disposed
      // when the block ends, also when a calculation throws.
      using (new PlausibilityCheckSuppressor())
      {

        // Fixed addresses are computed only with fixed usage and a single Id16 ECU area.
        // Multiple-area setups take the dynamic path of zero addresses even when FixedUsage is
        // true.
        if (FixedUsage && !MultipleDistabMode)
        {
          CalculateDistab17FixedAreaAdresses();
        }
        else
        {
          CalculateDistab17DynamicAreaAdresses();
        }
      }
    }

    /// <summary>
    /// <para>Check for M: violated statistics of the performance of the actual monitoring in the overall monitoring perspective,</para>
    /// <para>the ECU core perspectives or in the performance perspective of a single raster based on the defined ECU performance limits.</para>
    /// </summary>
    public void CheckCoreLimitations()
    {
      //Initialize all has such limits that can be violated to valid
      if (OverallEcuPerformance != null)
      {
        // All overall and per-core validity flags and warnings are reset first, so every call
        // reflects only the current rasters. Any violation found below flips the matching flag
        // back to false.
        OverallEcuPerformance.DistabVariablesPerSecondValid = true;
        OverallEcuPerformance.DistabBytesPerSecondValid = true;
        OverallEcuPerformance.WarningMessage = null;
      }

      foreach (ICorePerformance performance in corePerformances.Performances)
      {
        performance.DistabVariablesPerSecondValid = true;
        performance.DistabBytesPerSecondValid = true;
        performance.WarningMessage = null;
      }
      // These hold only the last message of each kind across all rasters and are logged once at
      // the end. Each violating raster and core receives its own message immediately.
      string memWarningMessage = null;
      string varWarningMessage = null;
      string varErrorMessage = null;
      string memErrorMessage = null;

      // The overall error message is cleared here and is not set again by this method.
      overallPerformance.ErrorMessage = null;
      foreach (IConfiguration configuration in project.Configurations)
      {
        // Remaining DISTAB memory is recalculated for each configuration before its rasters are
        // examined.
        configuration.ConfigData.ConfigRasters.CalculateRemainingDistabMemory();
        foreach (IConfigRaster configRaster in configuration.ConfigData.ConfigRasters.ConfigRaster)
        {
          // Fixed-mode DISTAB rates are refreshed first, because the branch below can read them as
          // this raster's rates.
          CalculateDistab17FixedPerformanceStatistics(configRaster);
          // Only enabled rasters with a non-zero core number are checked. All others keep whatever
          // validity and messages they had.
          if (configRaster.EcuProperty.Enabled && configRaster.EcuProperty.Performance.CoreNumber != 0)
          {
            // The raster's acquisition-control validity is set to true up front. Only a violation
            // found below turns it false again.
            configRaster.SetValidity(ACQUISITION_CONTROL_TYPE_NAME, true);
            bool coreFound = false;
            configRaster.EcuProperty.Performance.DistabVariablesPerSecondValid = true;
            configRaster.EcuProperty.Performance.DistabBytesPerSecondValid = true;

            ulong variablesPerSecond;
            ulong bytesPerSecond;
            IDISTAB distab = configRaster.AcquisitionControlData as IDISTAB;
            // Source of the rates: in fixed usage, a raster whose trigger is not a trace trigger
            // and that has DISTAB data uses the DISTAB rates computed above. Every other raster
            // uses the rates in its own ECU property.
            if (FixedUsage && !(configRaster.Trigger is ITraceTrigger) && distab != null)
            {
              variablesPerSecond = distab.Performance.VariablesPerSecond;
              bytesPerSecond = distab.Performance.BytesPerSecond;
            }
            else
            {
              variablesPerSecond = configRaster.EcuProperty.Performance.VariablesPerSecond;
              bytesPerSecond = configRaster.EcuProperty.Performance.BytesPerSecond;
            }

            // Every core with the raster's core number is compared, not only the first. A rate
            // strictly above the core's limit fails and an equal rate passes. Example: 5,000
            // variables per second against a limit of 5,000 passes, 5,001 fails.
            foreach (ICorePerformance corePerformance in corePerformances.Performances)
            {
              if (corePerformance.CoreNumber == configRaster.EcuProperty.Performance.CoreNumber)
              {
                coreFound = true;
                if (variablesPerSecond > corePerformance.VariablesPerSecond)
                {
                  varErrorMessage = string.Format(ServiceProxy.ResourceService.LoadString("Text.CorePerformances.VariablesPerSecondToSmall"), configRaster.ProjectRaster.Name);
                  configRaster.SetValidity(ACQUISITION_CONTROL_TYPE_NAME, false);
                  // The bytes check runs after the variables check, so when both fail, the
                  // raster's and the core's WarningMessage end up holding the bytes message.
                  configRaster.ProjectRaster.WarningMessage = varErrorMessage;
                  corePerformance.WarningMessage = varErrorMessage;
                  corePerformance.DistabVariablesPerSecondValid = false;
                  configRaster.EcuProperty.Performance.DistabVariablesPerSecondValid = false;
                }
                if (bytesPerSecond > corePerformance.BytesPerSecond)
                {
                  memErrorMessage = string.Format(ServiceProxy.ResourceService.LoadString("Text.CorePerformances.BytesPerSecondToSmall"), configRaster.ProjectRaster.Name);
                  configRaster.SetValidity(ACQUISITION_CONTROL_TYPE_NAME, false);
                  configRaster.ProjectRaster.WarningMessage = memErrorMessage;
                  corePerformance.WarningMessage = memErrorMessage;
                  corePerformance.DistabBytesPerSecondValid = false;
                  configRaster.EcuProperty.Performance.DistabBytesPerSecondValid = false;
                }
              }
            }
            // Fallback used only when no core matched and usage is fixed: the chosen rates are
            // compared with the limits in the raster's own ECU property, and the result is flagged
            // on that property instead of on a core.
            if (coreFound == false && FixedUsage == true)
            {
              if (variablesPerSecond > configRaster.EcuProperty.Performance.VariablesPerSecond)
              {
                varErrorMessage = string.Format(ServiceProxy.ResourceService.LoadString("Text.CorePerformances.VariablesPerSecondToSmall"), configRaster.ProjectRaster.Name);
                configRaster.SetValidity(ACQUISITION_CONTROL_TYPE_NAME, false);
                configRaster.ProjectRaster.WarningMessage = varErrorMessage;
                configRaster.EcuProperty.Performance.WarningMessage = varErrorMessage;
                configRaster.EcuProperty.Performance.DistabVariablesPerSecondValid = false;
              }
              if (bytesPerSecond > configRaster.EcuProperty.Performance.BytesPerSecond)
              {
                memErrorMessage = string.Format(ServiceProxy.ResourceService.LoadString("Text.CorePerformances.BytesPerSecondToSmall"), configRaster.ProjectRaster.Name);
                configRaster.SetValidity(ACQUISITION_CONTROL_TYPE_NAME, false);
                configRaster.ProjectRaster.WarningMessage = memErrorMessage;
                configRaster.EcuProperty.Performance.WarningMessage = memErrorMessage;
                configRaster.EcuProperty.Performance.DistabBytesPerSecondValid = false;
              }
            }

            // The overall check runs for every checked raster, whether a core matched or not, but
            // only while overall monitoring is enabled. It compares each raster's rates on their
            // own, not a sum over all rasters.
            if (OverallEcuPerformance.Enabled)
            {
              if (variablesPerSecond > OverallEcuPerformance.VariablesPerSecond)
              {
                varWarningMessage = string.Format(ServiceProxy.ResourceService.LoadString("Text.CorePerformances.OverallVariablesPerSecondToSmall"), configRaster.ProjectRaster.Name);
                configRaster.SetValidity(ACQUISITION_CONTROL_TYPE_NAME, false);
                configRaster.ProjectRaster.WarningMessage = varWarningMessage;
                OverallEcuPerformance.DistabVariablesPerSecondValid = false;
                OverallEcuPerformance.WarningMessage = varWarningMessage;
              }
              if (bytesPerSecond > OverallEcuPerformance.BytesPerSecond)
              {
                memWarningMessage = string.Format(ServiceProxy.ResourceService.LoadString("Text.CorePerformances.OverallBytesPerSecondToSmall"), configRaster.ProjectRaster.Name);
                configRaster.SetValidity(ACQUISITION_CONTROL_TYPE_NAME, false);
                configRaster.ProjectRaster.WarningMessage = memWarningMessage;
                OverallEcuPerformance.DistabBytesPerSecondValid = false;
                OverallEcuPerformance.WarningMessage = memWarningMessage;
              }
            }                       
          }
        }
      }

      // At most four entries are logged per call, all as warnings, in this order: memory error,
      // variable error, variable warning, memory warning.
      if (memErrorMessage != null) ServiceProxy.Logging.AddEntry(memErrorMessage, LoggingLevel.Warning);
      if (varErrorMessage != null) ServiceProxy.Logging.AddEntry(varErrorMessage, LoggingLevel.Warning);
      if (varWarningMessage != null) ServiceProxy.Logging.AddEntry(varWarningMessage, LoggingLevel.Warning);
      if (memWarningMessage != null) ServiceProxy.Logging.AddEntry(memWarningMessage, LoggingLevel.Warning);
    }

    /// <summary>
    /// Check for Exceed of the distab memory extension.
    /// </summary>
    public void CheckDistab17Limitations()
    {
      // Multiple distab supported -> the checks are done in the ECU area tree nodes (CheckDistabMemIdAllocation()) and not within the whole memory of the ECU
      if (MultipleDistabMode)
        return;

      IEcuAreaDefinitions globalEcuArea = ecuAreasDefinitions.GlobalEcuArea;

      // The first pass sums memory over enabled rasters of all configurations. A qualifying DISTAB
      // raster adds its config area memory and its aligned output length, and a timer raster adds
      // 8 bytes to each total. Example: two enabled timer rasters give totals of 16 and 16.
      ulong totalConfigAreaSize = 0;
      ulong totalOutputAreaSize = 0;
      foreach (IConfiguration configuration in project.Configurations)
      {
        foreach (IConfigRaster configRaster in configuration.ConfigData.ConfigRasters.ConfigRaster)
        {
          bool suppDaqUsed = configRaster.AcquisitionControlType == EAcquisitionControl.Trace ||
                configRaster.GetRasterFeature("use_supplementary_distab") == "true";

          var traceSettings = configRaster.AcquisitionControlData as IDISTAB;

          // Rasters that are disabled, have a zero RasterMinTime or have a zero length are
          // skipped. A timer raster that also qualifies here is counted only once, as a DISTAB
          // raster.
          if (suppDaqUsed && traceSettings != null &&
          configRaster.ProjectRaster.RasterMinTime > 0 && traceSettings.Length > 0 && traceSettings.OutputLength > 0
          && globalEcuArea != null && configRaster.Enabled)
          {
            ulong nonAlignedConfigAreaSize = traceSettings.Length;
            totalConfigAreaSize += globalEcuArea.GetConfigAreaMemory(nonAlignedConfigAreaSize);

            ulong alignedOutputAreaSize = traceSettings.OutputLength;
            alignedOutputAreaSize = globalEcuArea.Align_Bytes(alignedOutputAreaSize);
            totalOutputAreaSize += alignedOutputAreaSize;
          }
          else if (configRaster.AcquisitionControlType == EAcquisitionControl.Timer && configRaster.Enabled)
          {
            totalConfigAreaSize += EVENT_CONFIG_AREA_DISTAB17_HEADER_SIZE_TDM;
            totalOutputAreaSize += EVENT_OUTPUT_AREA_DISTAB17_HEADER_SIZE;
          }
        }
      }

      string configMemError = null;
      string outputMemError = null;
      string configMemError2 = null;
      string outputMemError2 = null;
      string configMemWarning = null;
      string outputMemWarning = null;

      // Without a global area the method ends after the sums, resetting and reporting nothing.
      if (globalEcuArea == null)
      {
        return;
      }

      // The area's message and its four validity flags are reset before they are evaluated again.
      globalEcuArea.DownloadMessage = null;
      globalEcuArea.ConfigAreaAddressValid = true;
      globalEcuArea.OutputAreaAddressValid = true;
      globalEcuArea.ConfigAreaSizeValid = true;
      globalEcuArea.OutputAreaSizeValid = true;

      // errorsMemorySegments is not reset per configuration. Once one configuration's segments
      // fail to hold an area, the per-raster checks are skipped for it and for every later
      // configuration.
      bool errorsMemorySegments = false;
      foreach (IConfiguration configuration in project.Configurations)
      {
        IConfigMemorySegments segments = configuration.ConfigData.ConfigMemorySegments;
        // In fixed usage, each area must overlap some memory segment of every configuration, and a
        // null result from FindOverlappingSegment marks that area address invalid. When both fail,
        // the output area message overwrites the config area message.
        if (FixedUsage && segments.FindOverlappingSegment(globalEcuArea.ConfigAreaStartAddress, globalEcuArea.ConfigAreaSize) == null)
        {
          globalEcuArea.DownloadMessage = ServiceProxy.ResourceService.LoadString("Text.globalEcuAreaDefinitions.DistabConfigAreaDoesNotFitInMemory");
          errorsMemorySegments = true;
          globalEcuArea.ConfigAreaAddressValid = false;
        }

        if (FixedUsage && segments.FindOverlappingSegment(globalEcuArea.OutputAreaStartAddress, globalEcuArea.OutputAreaSize) == null)
        {
          globalEcuArea.DownloadMessage = ServiceProxy.ResourceService.LoadString("Text.globalEcuAreaDefinitions.DistabOutputAreaDoesNotFitInMemory");
          errorsMemorySegments = true;
          globalEcuArea.OutputAreaAddressValid = false;
        }

        if (!errorsMemorySegments)
        {
          foreach (IConfigRaster configRaster in configuration.ConfigData.ConfigRasters.ConfigRaster)
          {
            bool isTraceControlEnabled = configRaster.AcquisitionControlType == EAcquisitionControl.Trace;
            bool isTimerControlEnabled = configRaster.AcquisitionControlType == EAcquisitionControl.Timer;
            bool suppDaqUsed = configRaster.GetRasterFeature("use_supplementary_distab") == "true";

            // Trace, timer and supplementary rasters are checked here whether or not they are
            // enabled, unlike in the sums above.
            if (isTraceControlEnabled || isTimerControlEnabled || suppDaqUsed)
            {
              // The totals cover the whole project, so when one exceeds its area size, every
              // checked raster of every checked configuration receives the same message.
              if (FixedUsage && totalConfigAreaSize > globalEcuArea.ConfigAreaSize)
              {
                configMemError = ServiceProxy.ResourceService.LoadString("Text.EcuAreaDefinitions.DistabConfigAreaSizeToSmall");
                configRaster.DownloadMessage = configMemError;
                globalEcuArea.DownloadMessage = configMemError;
                globalEcuArea.ConfigAreaSizeValid = false;
              }
              if (FixedUsage && totalOutputAreaSize > globalEcuArea.OutputAreaSize)
              {
                outputMemError = ServiceProxy.ResourceService.LoadString("Text.EcuAreaDefinitions.DistabOutputAreaSizeToSmall");
                configRaster.DownloadMessage = outputMemError;
                globalEcuArea.DownloadMessage = outputMemError;
                globalEcuArea.OutputAreaSizeValid = false;
              }

              var currentDistab = configRaster.AcquisitionControlData as IDISTAB;
              if (currentDistab != null)
              {
                bool isDistabInDevice = configuration.IsDistab17MemoryDistributedInDevice;
                // This runs in fixed usage when the configuration does not distribute DISTAB17
                // memory in the device. A DISTAB then needs both lengths set and an output address
                // that Align_Bytes leaves unchanged. Each failure sets the raster's error, marks
                // the configuration's rasters invalid and logs an error.
                if (FixedUsage && !isDistabInDevice)
                {
                  if (currentDistab.Length == 0 || currentDistab.OutputLength == 0)
                  {
                    configMemError2 = string.Format(ServiceProxy.ResourceService.LoadString("Text.Raster.ConfigRaster.FixedConfigurationSettingsMissed"), configRaster.ProjectRaster.Name);
                    configRaster.ErrorMessage = configMemError2;
                    configuration.ConfigData.ConfigRasters.Valid = false;
                    ServiceProxy.Logging.AddEntry(configMemError2, LoggingLevel.Error);
                  }
                  ulong aligncheck = globalEcuArea.Align_Bytes(currentDistab.OutputAddress);
                  if (aligncheck != currentDistab.OutputAddress)
                  {
                    configMemError2 = string.Format(ServiceProxy.ResourceService.LoadString("Text.Raster.ConfigRaster.DistabOutputTableSizeAlignment"), configRaster.ProjectRaster.Name);
                    configRaster.ErrorMessage = configMemError2;
                    configuration.ConfigData.ConfigRasters.Valid = false;
                    ServiceProxy.Logging.AddEntry(configMemError2, LoggingLevel.Error);
                  }
                }

                // Computed in floating point and truncated to ulong. Example: Length 30 and
                // RasterMinTime 20,000 give 30,000,000 / 20,000 = 1,500 variables per second.
                ulong variablesPerSecond = (ulong)((ulong)currentDistab.Length * 1000000 / (double)configRaster.ProjectRaster.RasterMinTime);

                if (variablesPerSecond > configRaster.EcuProperty.Performance.VariablesPerSecond)
                {
                  // configMemFree turns the limit back into the largest Length that still fits:
                  // limit times RasterMinTime divided by 1,000,000. Example: a limit of 1,000 and
                  // RasterMinTime 20,000 give 20 variables.
                  ulong configMemFree = (configRaster.EcuProperty.Performance.VariablesPerSecond * configRaster.ProjectRaster.RasterMinTime) / 1000000;
                  configMemWarning = string.Format(ServiceProxy.ResourceService.LoadString("Text.Raster.ConfigRaster.VariablesPerSecond"), configRaster.ProjectRaster.Name, configMemFree);
                  configRaster.WarningMessage = configMemWarning;
                  ServiceProxy.Logging.AddEntry(configMemWarning, LoggingLevel.Warning);
                }

                // The byte rate is checked only when the output table is larger than its 8-byte
                // header, and the header is subtracted before the rate is formed.
                if (currentDistab.OutputLength > 8)
                {
                  ulong bytesPerSecond = 0;
                  bytesPerSecond = (ulong)((ulong)(currentDistab.OutputLength - 8) * 1000000 / (double)configRaster.ProjectRaster.RasterMinTime);
                  if (bytesPerSecond > configRaster.EcuProperty.Performance.BytesPerSecond)
                  {
                    // outputMemFree turns the byte limit back into the largest output table: the
                    // payload that fits the limit, plus the 8-byte header, then put onto the
                    // alignment grid. Example: a limit of 3,000 and RasterMinTime 10,000 give 30,
                    // plus 8 is 38. If Align_Bytes changes 38, one alignment step is taken off the
                    // aligned value. The message shows the result in hexadecimal.
                    ulong outputMemFree = (configRaster.EcuProperty.Performance.BytesPerSecond * configRaster.ProjectRaster.RasterMinTime) / 1000000;
                    outputMemFree = outputMemFree + 8;//Memory header should not be considered.
                    ulong outputMemFreeAligned = globalEcuArea.Align_Bytes(outputMemFree);
                    if (outputMemFree == outputMemFreeAligned)
                    {
                      outputMemFree = outputMemFreeAligned;
                    }
                    else
                    {
                      outputMemFree = outputMemFreeAligned - globalEcuArea.GetAlignmentInByte;
                    }
                    outputMemWarning = string.Format(ServiceProxy.ResourceService.LoadString("Text.Raster.ConfigRaster.BytesPerSecond"), configRaster.ProjectRaster.Name, outputMemFree.ToString("X"));
                    configRaster.WarningMessage = outputMemWarning;
                    ServiceProxy.Logging.AddEntry(outputMemWarning, LoggingLevel.Warning);
                  }
                }
              }
            }
          }
        }
      }

      // The two area-size errors are logged once each, after all configurations, at EmwebInfo
      // level. The raster-level messages above are logged as they occur.
      if (configMemError != null)
        ServiceProxy.Logging.AddEntry(configMemError, LoggingLevel.EmwebInfo);
      if (outputMemError != null)
        ServiceProxy.Logging.AddEntry(outputMemError, LoggingLevel.EmwebInfo);
    }

    private void CheckForD17RasterInFixedMode()
    {
      // A configuration with no trace, timer or supplementary raster gets the
      // NoDistab17RasterConfigured message on every raster that has no download message yet. Only
      // when no raster took it, for example when there are no rasters, does it go to the raster
      // collection's ErrorMessage. Either way it is logged once as a warning.
      foreach (IConfiguration configuration in project.Configurations)
      {
        bool isConfigured = false;
        foreach (IConfigRaster configRaster in configuration.ConfigData.ConfigRasters.ConfigRaster)
        {
          if (configRaster.AcquisitionControlType == EAcquisitionControl.Trace ||
              configRaster.GetRasterFeature("use_supplementary_distab") == "true" ||
              configRaster.AcquisitionControlType == EAcquisitionControl.Timer)
          {
            isConfigured = true;
            break;
          }
        }

        if (!isConfigured)
        {
          bool downloadMessageNotUsed = false;
          string message = ServiceProxy.ResourceService.LoadString("Text.Raster.ConfigRaster.NoDistab17RasterConfigured");
          foreach (IConfigRaster configRaster in configuration.ConfigData.ConfigRasters.ConfigRaster)
          {
            if (configRaster.DownloadMessage == null)
            {
              configRaster.DownloadMessage = message;
              downloadMessageNotUsed = true;
            }
          }
          if (!downloadMessageNotUsed)
          {
            configuration.ConfigData.ConfigRasters.ErrorMessage = message;
          }

          ServiceProxy.Logging.AddEntry(message, LoggingLevel.Warning);
        }
      }
    }

    public void CheckDynamicTriggers()
    {
      // Counts enabled rasters that hold an active hardware trigger, counting trigger number 0 and
      // non-zero apart but checking their sum. If the sum exceeds the configuration's hardware
      // trigger count, only an EmwebInfo entry is logged and nothing is flagged. Example: three
      // such rasters and two hardware triggers log the message.
      foreach (IConfiguration configuration in project.Configurations)
      {
        int raterWithTagCount = 0;
        int raterWithoutTagCount = 0;
        foreach (IConfigRaster configRaster in configuration.ConfigData.ConfigRasters.ConfigRaster)
        {
          if (configRaster.Enabled == true)
          {
            if (configRaster.ActiveHardwareTrigger != null)
            {
              if (configRaster.ActiveHardwareTrigger.Number == 0)
              {
                raterWithoutTagCount++;
              }
              else
              {
                raterWithTagCount++;
              }
            }
          }
        }

        if (raterWithoutTagCount + raterWithTagCount > configuration.ConfigData.ActiveTriggers.HardwareTriggers.Length)
        {
          ServiceProxy.Logging.AddEntry(ServiceProxy.ResourceService.LoadString("Text.ActiveTriggers.TooLessHWTriggers"), LoggingLevel.EmwebInfo);
        }
      }
    }

    public void CheckDistab17AcquisitionRanges()
    {
      //All rasters must have HW trigger 
      int reservedRanges = 0;
      // For each configuration, the distinct project-raster priorities of trace and timer rasters
      // with a non-zero hardware trigger are compared with the number of entries in the
      // data-acquisition priority list.
      foreach (IConfiguration configuration in project.Configurations)
      {
        ulong[] acquisitionRange = configuration.ConfigData.DataAcquisition.PriorityList.ToArray();
        List<uint> triggerPrioritiesList = new List<uint>();

        foreach (IConfigRaster configRaster in configuration.ConfigData.ConfigRasters.ConfigRaster)
        {
          if (configRaster.AcquisitionControlType == EAcquisitionControl.Trace || configRaster.AcquisitionControlType == EAcquisitionControl.Timer)
          {
            // Duplicate priorities are dropped, so two rasters that share priority 5 need only one
            // range.
            if (configRaster.ActiveHardwareTrigger != null && configRaster.ActiveHardwareTrigger.Number != 0 && !triggerPrioritiesList.Contains(configRaster.ProjectRaster.Priority))
            {
              triggerPrioritiesList.Add(configRaster.ProjectRaster.Priority);
            }
          }
        }

        uint[] triggerPriorities = triggerPrioritiesList.ToArray();
        Array.Sort(triggerPriorities);
        string acqusitionRangeError = null;
        // With reservedRanges at 0, the error arises when the priority list has fewer entries than
        // there are distinct priorities. Example: priorities 3, 5, 5, 7 need 3 ranges, so a list
        // of 2 entries fails.
        if (acquisitionRange.GetLength(0) < (triggerPriorities.GetLength(0)) + reservedRanges)
        {
          acqusitionRangeError = ServiceProxy.ResourceService.LoadString("Text.DataAcquisition.AcquisitionRangeToSmall");
        }

        foreach (IConfigRaster configRaster in configuration.ConfigData.ConfigRasters.ConfigRaster)
        {
          if (configRaster.AcquisitionControlType == EAcquisitionControl.Trace || configRaster.AcquisitionControlType == EAcquisitionControl.Timer)
          {
            // With an error, every trace and timer raster gets it, replacing any earlier message.
            // Without an error the condition only holds where the message is already null, so the
            // assignment changes nothing.
            if (configRaster.DownloadMessage == null || (configRaster.DownloadMessage == acqusitionRangeError) || acqusitionRangeError != null)
            {
              configRaster.DownloadMessage = acqusitionRangeError;
            }
          }
        }

        // Set on every call, so the data-acquisition message is cleared when the check passes. The
        // DownloadMessage property of this class reads it back.
        configuration.ConfigData.DataAcquisition.DownloadMessage = acqusitionRangeError;

        if (acqusitionRangeError != null)
          ServiceProxy.Logging.AddEntry(acqusitionRangeError, LoggingLevel.EmwebInfo);
      }
    }

    /// <summary>
    /// Read-only validity test call flagging per function call rather than per object.
    /// </summary>
    public bool Valid
    {
      [System.Diagnostics.DebuggerStepThrough]
      get
      {
        // Only version 17 is evaluated. It is valid when the core performances, the overall
        // performance, every core, every ECU area, and each configuration's active triggers and
        // data acquisition carry no error message. Every other version is reported valid.
        if (version == DYNAMIC_DISTAB_VERSION)
        {
          bool corePerfsValid = true;

          foreach (ICorePerformance core in corePerformances.Performances)
          {
            corePerfsValid = corePerfsValid && string.IsNullOrEmpty(core.ErrorMessage);
          } 
          
          bool globalTriggersValid = true;
          bool globalSlotsValid = true;

          if (project != null)
          {
            foreach (IConfiguration configuration in project.Configurations)
            {
              if (!string.IsNullOrEmpty(configuration.ConfigData.ActiveTriggers.ErrorMessage))
                globalTriggersValid = false;
              if (!string.IsNullOrEmpty(configuration.ConfigData.DataAcquisition.ErrorMessage))
                globalSlotsValid = false;
            }
          }

          bool globalEcuAreaValid = true;

          foreach (IEcuAreaDefinitions ecuArea in ecuAreasDefinitions.EcuAreas)
          {
            if (!string.IsNullOrEmpty(ecuArea.ErrorMessage))
              globalEcuAreaValid = false;
          }

          return globalSlotsValid && string.IsNullOrEmpty(corePerformances.ErrorMessage) && 
            string.IsNullOrEmpty(overallPerformance.ErrorMessage) && globalEcuAreaValid && 
            globalTriggersValid && corePerfsValid;
        }
        else
        {
          return true;
        }
      }
    }

    public string DownloadMessage
    {
      get
      {
        // Returns the first non-empty message, looking at ECU areas in list order before each
        // configuration's data acquisition. It returns null when none is set or when version is
        // not 17.
        if (version == DYNAMIC_DISTAB_VERSION)
        {
          foreach (IEcuAreaDefinitions ecuArea in ecuAreasDefinitions.EcuAreas)
          {
            if (!string.IsNullOrEmpty(ecuArea.DownloadMessage))
            {
              return ecuArea.DownloadMessage;
            }
          }
          foreach (IConfiguration configuration in project.Configurations)
          {
            if (!string.IsNullOrEmpty(configuration.ConfigData.DataAcquisition.DownloadMessage))
              return configuration.ConfigData.DataAcquisition.DownloadMessage;
          }
          return null;
        }
        else
        {
          return null;
        }
      }
    }

    /// <summary>
    /// Dynamic DISTAB will support more rasters than 64!!!
    /// </summary>
    public bool RasterLimitEnabled
    {
      [System.Diagnostics.DebuggerStepThrough]
      get
      {
        // True for every version except 17, including version 0.
        return version == DYNAMIC_DISTAB_VERSION ? false : true;
      }
    }
    #endregion

    #region protected methods
    /// <summary>
    /// GenerateRasterHWPriorities
    /// </summary>
    protected void GenerateRasterHWPriorities()
    {
      // traceMode starts as Off and is replaced by each configuration's value. A configuration
      // without ModelData therefore inherits the mode of the previous one, and if the first has
      // none it stays Off.
      TraceMappingAlgorithm traceMode = TraceMappingAlgorithm.Off;
      foreach (IConfiguration configuration in project.Configurations)
      {
        //Use always trace mode from first configuration because use case calibration and measurement
        // does not need to be the same Configuration ! virtual config upload done earlier 
        if (configuration.ModelData != null)
        {
          traceMode = configuration.ModelData.TraceMappingAlgorithm;
        }
        IConfigData configData = configuration.ConfigData;
        // Any other version, or trace mapping Off, takes the else branch, where each raster's
        // HWPriority is simply its project raster priority.
        if (Version == DYNAMIC_DISTAB_VERSION && traceMode != TraceMappingAlgorithm.Off)
        {
          if (configData.ConfigRasters.ConfigRaster.Count == 0)
          {
            // An empty raster list skips this configuration, and the remaining configurations
            // are still processed.
            continue;
          }

          // The pool and the raster list are copies, so removing pool entries and sorting leave
          // DataAcquisition.PriorityList and the configuration's raster list unchanged.
          LinkedList<ulong> hw_pool_list = new LinkedList<ulong>(configData.DataAcquisition.PriorityList);
          LinkedList<ulong> hw_pool_list_Modified = new LinkedList<ulong>();
          List<IConfigRaster> configRasterList = new List<IConfigRaster>(configData.ConfigRasters.ConfigRaster);         
          ConfigRasterDescendingPriorityComparer compareDion = new ConfigRasterDescendingPriorityComparer();
          // Rasters are ordered with ConfigRasterDescendingPriorityComparer before anything is
          // handed out, so which raster receives which pool entry follows that order.
          configRasterList.Sort(compareDion);

          
          //HW Priority = DAQ LIST number = Trigger number = Raster Priority   !!!!

          ulong HWprioCand = 0;
          ushort traceTriggerCount = configData.ConfigRasters.GetTraceTriggerCount();

         
          // Trace triggers exist but the pool is empty: every trace raster is marked invalid with
          // the range error, and the method returns, skipping all remaining configurations too.
          if (traceTriggerCount > 0 && hw_pool_list.Count == 0)
          {
            string msg = ServiceProxy.ResourceService.LoadString("Text.DataAcquisition.AcquisitionRangeToSmall");
            foreach (IConfigRaster raster in configRasterList)
            {
              if (raster.Trigger is ITraceTrigger)
              {
                raster.ErrorMessage = msg;
                raster.SetValidity(ACQUISITION_CONTROL_TYPE_NAME, false);
                
              }
            }          
            ServiceProxy.Logging.AddEntry(msg, LoggingLevel.EmwebInfo); 
            return;
          }
          
          // Descending and Ascending each reserve one pool entry, the last or the first, and every
          // trace raster of this configuration then shares that single value.
          if (traceTriggerCount > 0 && traceMode == TraceMappingAlgorithm.Descending)
          {
            HWprioCand = hw_pool_list.Last(); //take last element
            hw_pool_list.RemoveLast(); //remove last element
          }
          else if (traceTriggerCount > 0 && traceMode == TraceMappingAlgorithm.Ascending)
          {
            HWprioCand = hw_pool_list.First(); //take first element
            hw_pool_list.RemoveFirst(); //remove first element
          }
          else if (traceMode == TraceMappingAlgorithm.SerialDescending)
          {
            // SerialDescending moves one entry per trace raster from the pool's tail to the head
            // of hw_pool_list_Modified. Example: pool 1, 2, 3, 4 and two trace rasters take 4 and
            // then 3, leaving Modified as 3, 4 and the pool as 1, 2.
            foreach (IConfigRaster raster in configRasterList)
            {
              if (raster.Trigger is ITraceTrigger)
              {
                // Running out of entries returns from the whole method, so this and all later
                // configurations keep their previous HWPriority values.
                if (hw_pool_list.Count == 0)
                {
                  string msg = ServiceProxy.ResourceService.LoadString("Text.DataAcquisition.AcquisitionRangeToSmall");
                  raster.DownloadMessage = msg;
                  ServiceProxy.Logging.AddEntry(msg, LoggingLevel.EmwebInfo);               
                  return;
                }
                hw_pool_list_Modified.AddFirst(hw_pool_list.Last());
                hw_pool_list.RemoveLast();
              }
            }
          }

          // Maps a project raster priority to the pool entry already given to it, so rasters that
          // share a priority also share one hardware priority.
          Dictionary<uint /*rasterPriority*/, uint /*HWPriority*/> TimerHWPriorityDict = new Dictionary<uint, uint>();
          foreach (IConfigRaster configRaster in configRasterList)
          {
            // Timer-triggered rasters bypass the pool and use their project raster priority
            // directly.
            if (configRaster.Trigger is ITimerTrigger)
            {
              configRaster.HWPriority = configRaster.ProjectRaster.Priority;
              continue;
            }
            else if (configRaster.Trigger is ITraceTrigger)
            {
              if (traceMode == TraceMappingAlgorithm.Ascending)
              {
                configRaster.HWPriority = (uint)HWprioCand;
                continue;
              }
              else if (traceMode == TraceMappingAlgorithm.SerialDescending)
              {
                if (hw_pool_list_Modified.Count == 0)
                {
                  string msg = ServiceProxy.ResourceService.LoadString("Text.DataAcquisition.AcquisitionRangeToSmall");
                  configRaster.DownloadMessage = msg;
                  ServiceProxy.Logging.AddEntry(msg, LoggingLevel.EmwebInfo);                  
                  continue;
                }
                // Taking from the tail of Modified hands the entries out in the order they left
                // the pool. In the example above the first trace raster gets 4 and the second gets
                // 3.
                HWprioCand = hw_pool_list_Modified.Last();
                hw_pool_list_Modified.RemoveLast();
                configRaster.HWPriority = (uint)HWprioCand;
                continue;
              }
              else if (traceMode == TraceMappingAlgorithm.Descending)
              {
                configRaster.HWPriority = (uint)HWprioCand;
                continue;
              }
              else
                continue;
            }
            else
            {
              // Rasters with neither a timer nor a trace trigger take pool entries from the tail,
              // after the trace reservations. Example: pool 1, 2, 3, 4 in Ascending mode loses 1
              // to the trace rasters; the first new priority then gets 4, the next 3, and a repeat
              // of the first priority gets 4 again.
              uint hwPriority = 0;
              if (TimerHWPriorityDict.TryGetValue(configRaster.ProjectRaster.Priority, out hwPriority))
              {
                configRaster.HWPriority = hwPriority;
                continue;
              }
              if (hw_pool_list.Count == 0)
              {
                string msg = ServiceProxy.ResourceService.LoadString("Text.DataAcquisition.AcquisitionRangeToSmall");
                configRaster.DownloadMessage = msg;
                ServiceProxy.Logging.AddEntry(msg, LoggingLevel.EmwebInfo);                
                // break ends only this configuration's raster loop. Rasters after it keep their
                // old HWPriority, and the next configuration is still processed.
                break;
              }
              configRaster.HWPriority = (uint)(hw_pool_list.Last());
              hw_pool_list.RemoveLast();
              TimerHWPriorityDict.Add(configRaster.ProjectRaster.Priority, configRaster.HWPriority);
            }            
          }

        }
        else //old versions
        {
          foreach (IConfigRaster configRaster in configData.ConfigRasters.ConfigRaster)
          {
            configRaster.HWPriority = configRaster.ProjectRaster.Priority;
          }
        }
      }
    }

    /// <summary>
    /// CheckPlausibilitywithRasters
    /// </summary>
    private void CheckPlausibilitywithRasters()
    {
      // Runs only the raster collections' own plausibility checks, for each configuration that has
      // ConfigData. It is called on every project modification and returns at once while
      // PlausiCheckEnabled is false.
      if (!PlausibilityCheckSuppressor.PlausiCheckEnabled) return;
      foreach (IConfiguration configuration in project.Configurations)
      {
        if (configuration.ConfigData != null)
          configuration.ConfigData.ConfigRasters.PlausibilityCheck();
      }
    }

    /// <summary>
    /// Checks if all memory IDs used by the ECU are used by the rasters.
    /// </summary>
    /// <param name="ecuDistabMemIdDict">Key = EDistabMemId, Value = amount of used ECU areas with this memory ID.</param>
    /// <param name="rasterMemIdDict">Key = EDistabMemId, Value = amount of used rasters with this memory ID.</param>
    private void CheckEcuMemIds(Dictionary<EDistabMemId, int> ecuDistabMemIdDict, Dictionary<EDistabMemId, int> rasterMemIdDict)
    {
      // Each memory id used by ECU areas but by no raster of this configuration sets an error on
      // every ECU area with that id and on the areas collection, and logs it. Nothing here clears
      // such errors again.
      foreach (KeyValuePair<EDistabMemId, int> kvp in ecuDistabMemIdDict)
      {
        if (!rasterMemIdDict.ContainsKey(kvp.Key))
        {
          IEnumerable<IEcuAreaDefinitions> notUsedArea = ecuAreasDefinitions.EcuAreas.Where(area => area.DistabMemId == kvp.Key);

          foreach (IEcuAreaDefinitions area in notUsedArea)
          {
            string errorMessage = string.Format(ServiceProxy.ResourceService.LoadString("Text.Distab.NoRasterForEcuAreaId"), kvp.Key.ToString());
            ecuAreasDefinitions.ErrorMessage = errorMessage;
            area.ErrorMessage = errorMessage;
            ServiceProxy.Logging.AddEntry(errorMessage, LoggingLevel.Error);
          }
        }
      }
    }

    /// <summary>
    /// Checks if all memory IDs used by the rasters are used by the ECU as an ECU area.
    /// </summary>
    /// <param name="configuration">Configuration that should be checked.</param>
    /// <param name="ecuDistabMemIdDict">Key = EDistabMemId, Value = amount of used ECU areas with this memory ID.</param>
    /// <param name="rasterMemIdDict">Key = EDistabMemId, Value = amount of used rasters with this memory ID.</param>
    private void CheckRasterMemIds(IConfiguration configuration, Dictionary<EDistabMemId, int> ecuDistabMemIdDict, Dictionary<EDistabMemId, int> rasterMemIdDict)
    {
      // The opposite direction: every raster of the configuration whose memory id has no ECU area
      // gets an error, which is also logged.
      foreach (KeyValuePair<EDistabMemId, int> kvp in rasterMemIdDict)
      {
        if (!ecuDistabMemIdDict.ContainsKey(kvp.Key))
        {
          IEnumerable<IConfigRaster> overstepArea = configuration.ConfigData.ConfigRasters.ConfigRaster.Where(raster => raster.DistabMemId == kvp.Key);

          foreach (IConfigRaster raster in overstepArea)
          {
            string errorMessage = string.Format(ServiceProxy.ResourceService.LoadString("Text.Raster.ConfigRaster.NoEcuAreaId"), kvp.Key.ToString());
            raster.ErrorMessage = errorMessage;
            ServiceProxy.Logging.AddEntry(errorMessage, LoggingLevel.Error);
          }
        }
      }
    }
    
    /// <summary>
    /// Checks if each memory ID is only used once by ECU areas and rasters separately.
    /// </summary>
    public void CheckDistabMemIdAllocation()
    {
      // The whole allocation check is skipped unless every configuration reports support for
      // multiple ECU areas.
      if(MultipleDistabSupported == false )
        return;

      //Determine the amount of the occurrences of the distab memory ID among all ECU distabs (ECU areas)
      IEnumerable<EDistabMemId> memIds = Enum.GetValues(typeof(EDistabMemId)).Cast<EDistabMemId>().Distinct();

      // Every enum value starts with a zero count, so the increments never meet a missing key.
      // Zero counts are then removed, leaving only the ids actually in use.
      Dictionary<EDistabMemId, int> ecuDistabMemIdDict = memIds.ToDictionary(enumValue => enumValue, enumValue => 0);
      foreach (IEcuAreaDefinitions area in ecuAreasDefinitions.EcuAreas)
      {
        EDistabMemId memId = area.DistabMemId;
        ecuDistabMemIdDict[memId]++;
      }

      ecuDistabMemIdDict = ecuDistabMemIdDict.Where(kvp => kvp.Value != 0).ToDictionary(kvp => kvp.Key, kvp => kvp.Value);

      //Determine the amount of the occurrences of the distab memory ID among all rasters
      foreach (IConfiguration configuration in project.Configurations)
      {
        // A configuration without rasters is skipped, so its empty id set does not flag every ECU
        // area as unused.
        if (configuration.ConfigData.ConfigRasters.ConfigRaster.Count == 0)
          continue;
        
        Dictionary<EDistabMemId, int> rasterMemIdDict = memIds.ToDictionary(enumValue => enumValue, enumValue => 0);
        foreach (IConfigRaster raster in configuration.ConfigData.ConfigRasters.ConfigRaster)
        {
          EDistabMemId memId = raster.DistabMemId;
          rasterMemIdDict[memId]++;
        }

        rasterMemIdDict = rasterMemIdDict.Where(kvp => kvp.Value != 0).ToDictionary(kvp => kvp.Key, kvp => kvp.Value);
        // Both helpers test only whether an id is present on the other side; the counts themselves
        // are not compared.
        CheckEcuMemIds(ecuDistabMemIdDict, rasterMemIdDict);
        CheckRasterMemIds(configuration, ecuDistabMemIdDict, rasterMemIdDict);
      }
    }    
    #endregion

    #region public methods
    /// <summary>
    /// Checks the distab configuration and the related configuration data for plausibility
    /// and fires the AfterPlausibilityChecked event afterwards.
    /// </summary>
    public void CheckPlausibility()
    {
      if (!PlausibilityCheckSuppressor.PlausiCheckEnabled)
      {
        return;
      }
      using (new CategoryManager(FunctionLibrary.Categories.Configuration))
      {
        // For version 17: core limits always run. The memory and dynamic-trigger checks run only
        // without an ETK, and the fixed-mode raster and acquisition-range checks only when usage
        // is also fixed. The child objects' checks and the memory id check follow.
        if (version == DYNAMIC_DISTAB_VERSION)
        {
          CheckCoreLimitations();
          if (etkUsed == false)
          {
            CheckDistab17Limitations();
            CheckDynamicTriggers();
            if (fixedUsage == true)
            {
              CheckForD17RasterInFixedMode();
              CheckDistab17AcquisitionRanges();
            }
          }

          foreach (IConfiguration configuration in project.Configurations)
          {
            configuration.ConfigData.DataAcquisition.CheckPlausibility();
            configuration.ConfigData.ActiveTriggers.CheckPlausibility();
          }

          corePerformances.CheckPlausibility();
          ecuAreasDefinitions.CheckPlausibility();
          CheckDistabMemIdAllocation();
        }
        // Hardware priorities are generated for every version, outside the version-17 block, and
        // before the event fires, so AfterPlausibilityChecked handlers see the new HWPriority
        // values.
        GenerateRasterHWPriorities();

        if (AfterPlausibilityChecked != null)
        {
          AfterPlausibilityChecked(this);
        }
      }
    }

    /// <summary>
    /// Writes the distab configuration into the device data
    /// </summary>
    /// <param name="ohiData"></param>
    public void ExtractData(global::ETK_XETK_DATA ohiData)
    {
      // A missing blob is created. Version 0 then removes the DISTAB_CFG node, so none of the
      // child objects is written.
      if (ohiData.TP_BLOB == null)
      {
        ohiData.TP_BLOB = new global::TP_BLOB();
      }
      if (version == 0)
      {
        ohiData.TP_BLOB.DISTAB_CFG = null;
        return;
      }
      if (ohiData.TP_BLOB.DISTAB_CFG == null)
      {
        ohiData.TP_BLOB.DISTAB_CFG = new global::TP_BLOBDISTAB_CFG();
      }
      ohiData.TP_BLOB.DISTAB_CFG.VERSION = version;
      // Only version 17 lets the four children write their data. Other non-zero versions write
      // just the version number.
      if (version == DYNAMIC_DISTAB_VERSION)
      {
        ecuEventList.ExtractData(ohiData);
        ecuAreasDefinitions.ExtractData(ohiData);
        overallPerformance.ExtractData(ohiData);
        corePerformances.ExtractData(ohiData);
      }
    }

    /// <summary>
    /// Reads the distab configuration from the device data
    /// </summary>
    /// <param name="ohiData"></param>
    public void Populate(global::ETK_XETK_DATA ohiData)
    {
      // A missing DISTAB_CFG node means version 0. The field is written directly, so unlike the
      // Version setter there is no switch check, no trigger update, no Modified flag and no event.
      if (ohiData.TP_BLOB.DISTAB_CFG == null)
      {
        version = 0;
      }
      else
      {
        version = ohiData.TP_BLOB.DISTAB_CFG.VERSION;
      }
      // Accepted values are 0, 13, 15, 16 and 17. Any other value is logged as an unsupported
      // version and replaced by 0.
      if (version != 0 && version != 13 && version != 16 && version != 15 && version != DYNAMIC_DISTAB_VERSION)
      {
        ServiceProxy.Logging.AddResourceEntry("Text.Distab.UnsupportedVersion", LoggingLevel.Warning, new object[] { version, 0 });
        version = 0;
      }
      // The children are populated whatever the version, so their content is loaded even when the
      // version-gated getters will hide it.
      ecuEventList.Populate(ohiData);
      ecuAreasDefinitions.Populate(ohiData);
      overallPerformance.Populate(ohiData);
      corePerformances.Populate(ohiData);
      // Here etkUsed is only ever set to true when the device data lists at least one ETK. A later
      // Populate without ETK devices leaves an earlier true in place.
      if (ohiData.ETK_XETK_DEVICES != null && ohiData.ETK_XETK_DEVICES.ETKS != null && ohiData.ETK_XETK_DEVICES.ETKS.Length != 0)
      {
        etkUsed = true;
      }
    }
    #endregion

    #region general methods
    /// <summary>
    /// Initializes the project and attaches the project event handlers, the modification handler
    /// and the notification handler
    /// </summary>
    /// <param name="project"></param>
    public void Initialize(IProject project)
    {
      // A null project leaves everything unchanged. The project field is stored before the
      // handlers are attached and before CheckPlausibility, which walks project.Configurations.
      if (project != null)
      {
        this.project = project;
        project.AfterCreateProjectEventHandler += new ProjectEventHandler(AfterProjectCreated);
        project.AfterOpenProjectEventHandler += new ProjectEventHandler(AfterProjectOpened);
                project.ModificationController.OnModifiedEventHandler += new ModificationEventHandler(OnProjectModified);
        if (project.Configurations != null)
        {
                    project.Configurations.NotificationController.OnNotifyEventHandler += new NotificationEventHandler(OnProjectNotified);
          // The first plausibility check runs right away, but only when the project already has a
          // configuration collection.
          CheckPlausibility();
        }
      }
    }

    /// <summary>
    /// OnProjectModified Event
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void OnProjectModified(IModifiable sender, IModificationEventArgs e)
    {
      CheckPlausibilitywithRasters();
    }
    /// <summary>
    /// OnProjectNotified Event
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    public void OnProjectNotified(INotifiable sender, INotificationEventArgs e)
    {
      // Reacts only to an AcquisitionDataReferenced notification sent by a configuration. Every
      // other sender or notification is ignored.
      IConfiguration configuration = sender as IConfiguration;
      ConfigNotifyEventArgs configArgs = e as ConfigNotifyEventArgs;

      if (configuration != null && configArgs != null)
        if (configArgs.Notification == ConfigNotification.AcquisitionDataReferenced)
          UpdateMembers(configuration.Project);

    }
    /// <summary>
    /// AfterProjectOpened Event
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    public void AfterProjectOpened(IProject sender, EventArgs e)
    {
      UpdateMembers(sender);
    }
    /// <summary>
    /// AfterProjectCreated Event
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    public void AfterProjectCreated(IProject sender, EventArgs e)
    {
      UpdateMembers(sender);
    }

    private void UpdateMembers(IProject project)
    {
      // The starting UInt32.MaxValue never reaches MaxPriority, because the value is overwritten
      // before each use.
      uint maxChannelNumber = UInt32.MaxValue;

      foreach (IConfiguration configuration in project.Configurations)
      {
        IModelData modelData = configuration.ModelData;
        if (modelData != null)
        {
          // Each configuration's MaxPriority comes from its own model: MaxChannelNumber of
          // DISTAB17 when Distab17Support is true, otherwise 0. Configurations without ModelData
          // or without DataAcquisition are skipped.
          if (modelData.VisualParameters != null && modelData.VisualParameters.Distab != null && modelData.VisualParameters.Distab.Distab17Support == true)
            maxChannelNumber = modelData.VisualParameters.Distab.DISTAB17.MaxChannelNumber;
          else
            maxChannelNumber = 0;

          if (configuration.ConfigData.DataAcquisition != null)
            configuration.ConfigData.DataAcquisition.MaxPriority = maxChannelNumber;
        }
      }
    }
    #endregion
  }
}
