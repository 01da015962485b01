using System;
using System.Collections.Generic;
using FunctionLibrary;

namespace DORSAVEL.XCT.BLC.Project
{
   /// <summary>
   /// Handles the mapping of trace rasters to non-trace rasters.
   /// </summary>
   /// <remarks>
   /// This will check the raster priorities.
   /// If there are trace rasters mixed with non-trace rasters,
   /// this class will handle the problem of suggesting priorities
   /// so that the trace and non-trace rasters don't conflict.
   /// </remarks>
   public class RasterPriorityMapping
   {
      /// <summary>
      /// The configured raster list.
      /// </summary>
      IConfigRaster[] _configRasters;

      /// <summary>
      /// The trace mapping algorithm used.
      /// </summary>
      DORSAVEL.XCT.BLC.Model.TraceMappingAlgorithm _traceMappingAlgorithm;

      /// <summary>
      /// States, whether the trace by value is used.
      /// </summary>
      bool _traceByValueUsed;

      /// <summary>
      /// Rasters are split into these three groups each time the mapping runs; the lists are
      /// rebuilt on every call.
      /// </summary>
      List<IConfigRaster> _traceRasters;
      List<IConfigRaster> _startMeasurementRasters;
      List<IConfigRaster> _nonTraceRasters;
      
      /// <summary>
      /// Initialized to 1 (as per requirements), but will
      /// be calculated during mapping points.
      /// </summary>
      uint _firstNonTracePriority = 1;

      public RasterPriorityMapping(
         IConfigRaster[] configRasters,
         DORSAVEL.XCT.BLC.Model.TraceMappingAlgorithm traceMappingAlgorithm,
         bool traceByValueUsed)
      {
         _configRasters = configRasters;
         _traceMappingAlgorithm = traceMappingAlgorithm;
         _traceByValueUsed = traceByValueUsed;
      }

      public void MappRasterPriorities()
      {
         // The many priority writes below would each start a plausibility check; the suppressor
         // holds them back until the mapping ends.
         using (new PlausibilityCheckSuppressor())
         {
            MappRasterPrioritiesInternal();
         }
      }

      void MappRasterPrioritiesInternal()
      {
         // Initialize sets of raster types.
         _traceRasters = new List<IConfigRaster>();
         _startMeasurementRasters = new List<IConfigRaster>();
         _nonTraceRasters = new List<IConfigRaster>();
         _firstNonTracePriority = 1;

         foreach (var configRaster in _configRasters)
         {
            if (configRaster.Trigger is IStartMeasurementEvent)
            {
               // Start-measurement rasters always get priority 1 and take no further part in the
               // remapping.
               configRaster.ProjectRaster.Priority = 1;
               _startMeasurementRasters.Add(configRaster);
            }
            else if (configRaster.Trigger is ITraceTrigger)
            {
               _traceRasters.Add(configRaster);
            }
            else
            {
               _nonTraceRasters.Add(configRaster);
            }
         }

         // Pre-handle trace rasters.
         // This means: exclude the priority 0 / 1 for the 
         // non-trace rasters, so that shared calibration
         // values can be set first.
         
         PreHandleTraceRasters();

         // If trace is handled by value mapping,
         // the priority 1 will be used as the first
         // priority for all trace triggered rasters.
         // Therefore, this case is explicitly handled.

         // Handle non-trace rasters: remap the priorities
         // so that the cyclic rasters are always used
         // first, sorted by measurement times.

         HandleNonTraceRasters();

         // Post-handle trace rasters:
         // If Mixed-Mode enabled: put all the trace mapping
         // back to the start of the mapped non-trace rasters.
         PostHandleTraceRasters();
      }

      private void PreHandleTraceRasters()
      {
         if (_traceMappingAlgorithm == DORSAVEL.XCT.BLC.Model.TraceMappingAlgorithm.Timing_mapping)
         {
            if (_traceByValueUsed)
            {
               // Trace by value is used: Map the trace rasters first.
               foreach (var traceRaster in _traceRasters)
               {
                  traceRaster.ProjectRaster.Priority = 1;
               }

               // All trace rasters share priority 1 and non-trace rasters start at 2.
               _firstNonTracePriority = 2;
            }
            else
            {
               // The non-trace rasters will be shifted at a later
               // time, therefore this raster priority is only temporary.
               uint currentPriority = _firstNonTracePriority;

               // Trace by timings: Map the trace manager to start.
               foreach (var traceRaster in _traceRasters)
               {
                  // Trace rasters get 1, 2, 3 and so on in list order, and non-trace rasters
                  // continue after the last one.
                  traceRaster.ProjectRaster.Priority = currentPriority++;
               }

               _firstNonTracePriority = currentPriority;
            }
         }
      }

      private void HandleNonTraceRasters()
      {
         // Sort non-trace rasters by time.
         _nonTraceRasters.Sort(new RasterTimeSorter(false));

         // Remap their priorities to start with the next available priority.
         foreach (var nonTraceRaster in _nonTraceRasters)
         {
            nonTraceRaster.ProjectRaster.Priority = _firstNonTracePriority++;
         }
      }

      private void PostHandleTraceRasters()
      {
         if (_traceMappingAlgorithm == DORSAVEL.XCT.BLC.Model.TraceMappingAlgorithm.Timing_mapping)
         {
            // Skip post handling for timing based mapping.
            return;
         }

         // For the other algorithms the trace rasters go after all non-trace rasters; with 3
         // non-trace rasters they start at 4.
         uint currentPriority = _firstNonTracePriority;

         bool traceByValueInMixed =
            (_traceMappingAlgorithm == DORSAVEL.XCT.BLC.Model.TraceMappingAlgorithm.Mixed_mode)
            && _traceByValueUsed;
         // In Mixed Mode, map the trace rasters to the available priority.
         if (traceByValueInMixed)
         {
            // Map them to the first priority.
            foreach (var traceRaster in _traceRasters)
            {
               // Trace by value in mixed mode: all trace rasters share one priority.
               traceRaster.ProjectRaster.Priority = currentPriority;
            }
         }
         else
         {
            // Map them to next priority
            foreach (var traceRaster in _traceRasters)
            {
               traceRaster.ProjectRaster.Priority = currentPriority++;
            }
         }
      }
   }
}
