/*
 * Holds constants and plain value containers used around A2L export: a default network endpoint,
 * an invalid-address marker, export results, configuration descriptors and per-kind device counts.
 * Apart from one computed total, the types only carry values.
 */
using System;
using System.Collections.Generic;

namespace DORSAVEL.XCT.BLC.Project
{
   public sealed class A2LExportConstants
   {
      /// <summary>
      /// The private constructor stops instances from being created, so the members are reached
      /// only through the class name.
      /// </summary>
      private A2LExportConstants()
      {
      }

      /// <summary>
      /// All 32 bits are set, giving 4294967295.
      /// </summary>
      public static readonly uint INVALID_IP_ADDRESS = 0xFFFFFFFF;
      public static readonly string DEFAULT_IP_ADDRESS = "192.168.40.16";
      public static readonly uint DEFAULT_XCP_PORT = 1802;
   }

   public class ConfigurationDescriptor
   {
      public UInt64 ETK_XETK_ID { get; set; }
      public string ModelName { get; set; }
      public string DisplayName { get; set; }
      public string ControllerName { get; set; }
   }


   public class CalibrationHandlesList : List<ICalibrationHandle>
   {
      public CalibrationHandlesList()
         : base()
      {
      }
   }

   public sealed class CalibrationHandleConstants
   {
      /// <summary>
      /// Only the low 32 bits are set in this 64-bit field, so the marker is 4294967295 and does
      /// not equal UInt64.MaxValue.
      /// </summary>
      public const UInt64 UnassignedEmulationAddress = 0xFFFFFFFF;
   }


   public class MonitoringVariableExportInfo
   {
      public string Name { get; set; }
      public string Content { get; set; }
   };


   public class A2lExportResult
   {
      public string A2LExport     { get; set; }
      public MonitoringVariableExportInfo[] MonitoringVariableExports { get; set; }
   };


   public class EtkCounts
   {
      public int EtkCount { get; set; }
      public int XetkCount { get; set; }
      public int FetkCount { get; set; }
      public int XetkmCount { get; set; }
      public int FetkmCount { get; set; }
      public int MetkCount { get; set; }

      public int TotalCount
      {
         // Computed on every read, for example 2 ETK plus 3 XETK gives 5. In the default unchecked
         // context, a sum past int.MaxValue wraps to a negative number.
         get { return EtkCount + XetkCount + FetkCount + XetkmCount + FetkmCount + MetkCount; }
      }
   }
}
