using System;
using System.Linq;

namespace DORSAVEL.XCT.BLC.Model
{
  /// <summary>
  /// Supported descriptor nodes to be parsed from XCT file
  /// </summary>
  public enum Type
  {
    /// <summary>
    /// Feature to be written from XET file
    /// </summary>
    FEATURE,
    /// <summary>
    /// Numerics as defined in XET file 
    /// </summary>
    NUMERIC,
    /// <summary>
    /// Array as defined in XET file 
    /// </summary>
    ARRAY,
    /// <summary>
    /// XET file info 
    /// </summary>
    XETK,
    /// <summary>
    /// MCU info as defined in XET file 
    /// </summary>
    MCU,
    /// <summary>
    /// Display of Numerics as defined in XET file 
    /// </summary>
    DISPLAY,
    /// <summary>
    /// Composite declared by user 
    /// </summary>
    COMPOSITE,
    /// <summary>
    /// Config feature types as the device model files and the config features name them
    /// </summary>
    NumericTextInput,
    DisplayOnly,
    McuType,
    DeviceType,
    UNDEFINED = 11,
  }

  /// <summary>
  /// Xcp Event generation
  /// </summary>
  public enum XcpEventGeneration
  {
    /// <summary>
    /// Auto generation rule 
    /// </summary>
    AutoGenerate,
    /// <summary>
    /// Only in case no trace 
    /// </summary>
    RasterPrioIfNoTrace,
    /// <summary>
    /// Always if defined in XET
    /// </summary>
    RasterPrio,
    Automatic = AutoGenerate,
    Priority = RasterPrio,
    Trigger = RasterPrioIfNoTrace,
  }

  /// <summary>
  /// Mapping of status keys to IDs from XET file
  /// </summary>
  public enum XetkStatusKey
  {
    /// <summary>
    /// Members after this one take no initializer, so they count up from 1: SKPageInitialization is
    /// 2 and SKEcuReset is 6. Inserting or reordering members shifts these IDs.
    /// </summary>
    SKEcuPage=1,
    SKPageInitialization,
    SKIgnition,
    SKStandbyPower,
    SKPowerFailFlag,
    SKEcuReset,
    /// <summary>
    /// The ECU state row: its icon shows whether the ECU runs or is held in reset.
    /// </summary>
    EXetkStatus_Ecu = SKEcuReset,
    /// <summary>
    /// A status row that marks a detected device; no device the hardware access reads reports it (its keys end at 10).
    /// </summary>
    EXetkStatus_Detected = 11
  }
  public enum XetkGender
  {
    /// <summary>
    /// Parallel is fixed at 0, which is also the default of an uninitialized XetkGender, so an
    /// unset value reads as Parallel; Serial follows as 1.
    /// </summary>
    Parallel = 0,
    Serial
  }
}
