/*
 * Assigns trace-trigger IDs to rasters and finds the highest ID in use, when an ETK_XETK_DATA
 * model has a trace-by-value trigger. The constructor decides once whether trace by value is used,
 * and it keeps the rasters and the MAX_TRIGGER_VALUE config pair. The three Prepare methods call
 * DetermineMaxTriggerValue with different flags: they write the assigned IDs into the rasters,
 * write the maximum into the config pair, or do both. When trace by value is not used, each
 * Prepare method does nothing and DetermineMaxTriggerValue returns 0.
 */
using System.Collections.Generic;

namespace Dorsavel.ETKA2LHandler
{
    public class DynamicTriggerHandler
    {
        RASTERSRASTER[] rasters;
        public DynamicTriggerHandler(ETK_XETK_DATA ohiData)
        {
            // With null data the fields stay unset and traceByValueUsed stays false, so later
            // calls return before they touch rasters.
            if (ohiData != null)
            {
                rasters = ohiData.RASTERS;
                DetermineTraceByValueUsage(ohiData);
            }
        }

        public bool TraceByValueUsed
        {
            get { return traceByValueUsed; }
        }

        private void DetermineTraceByValueUsage(ETK_XETK_DATA ohiData)
        {
            this.traceByValueUsed = false;

            // Trace by value needs exactly one trigger in the first TRACE_TRIGGER_CFG, and that
            // trigger must have ID 0.
            if (ohiData.TP_BLOB != null
                && ohiData.TP_BLOB.TRACE_TRIGGER_CFG != null
                && ohiData.TP_BLOB.TRACE_TRIGGER_CFG.Length > 0
                && ohiData.TP_BLOB.TRACE_TRIGGER_CFG[0].TRACE_TRIGGER != null
                && ohiData.TP_BLOB.TRACE_TRIGGER_CFG[0].TRACE_TRIGGER.Length == 1
            )
            {
                var trigger = ohiData.TP_BLOB.TRACE_TRIGGER_CFG[0].TRACE_TRIGGER[0];
                if (trigger.TRACE_TRIGGER_ID != 0)
                    return;

                if (trigger.XETK_CONFIG_PAIRS != null)
                {
                    foreach (var conf in trigger.XETK_CONFIG_PAIRS)
                    {
                        // If several pairs carry MAX_TRIGGER_VALUE, the last one is kept and later
                        // receives the maximum.
                        if (conf.PARAMETER == Constants.MAX_TRIGGER_VALUE)
                        {
                            traceTriggerCfg = conf;
                            this.traceByValueUsed = true;
                        }
                    }
                }
            }
        }

        TP_BLOBTRACE_TRIGGER_CFGTRACE_TRIGGERCONFIG traceTriggerCfg;

        private bool traceByValueUsed = false;

        public uint DetermineMaxTriggerValue(bool assignDynamicTriggers, bool setMaxTriggerValue)
        {
            if (!traceByValueUsed)
                return 0;

            List<RASTERSRASTER> rastersUsingTriggers = new List<RASTERSRASTER>();
            List<RASTERSRASTER> rastersNotUsingTriggers = new List<RASTERSRASTER>();
            foreach (var rst in rasters)
            {
                // Only a raster's first specific decides: trigger 0 means the raster needs an ID,
                // a positive trigger reserves that ID, and a negative one takes no part.
                if (rst.QP_BLOB.ETK_XETK_SPECIFICS != null && rst.QP_BLOB.ETK_XETK_SPECIFICS.Length > 0)
                {
                    long firstTrigger = rst.QP_BLOB.ETK_XETK_SPECIFICS[0].TRACE_TRIGGER;
                    if (firstTrigger == 0)
                    {
                        rastersNotUsingTriggers.Add(rst);
                    }
                    else if (firstTrigger > 0)
                    {
                        rastersUsingTriggers.Add(rst);
                    }
                }
            }

            // Holds slots for IDs 0 to 255; slot 0 is never handed out because both the free-ID
            // search and the maximum scan start at 1.
            bool[] availableTriggerIds = new bool[256];
            for (int i = 0; i < 256; i++)
            {
                availableTriggerIds[i] = true;
            }

            foreach (var rst in rastersUsingTriggers)
            {
                availableTriggerIds[rst.QP_BLOB.ETK_XETK_SPECIFICS[0].TRACE_TRIGGER] = false;
            }

            foreach (var rst in rastersNotUsingTriggers)
            {
                // Each raster gets the lowest free ID, in ascending order. For example, rasters
                // fixed on 3 and 5 plus two rasters with 0 give 1 and 2 to the latter, and the
                // maximum is 5.
                long newTrigger = GetNextFreeTriggerId(availableTriggerIds);
                if (newTrigger == -1)
                {
                    throw ErrorManager.CreateA2LError("Text.Function.DynamicTriggerAssignment.NotEnoughTraceTriggers");
                }

                // The ID is reserved even when it is not written into the raster, so the returned
                // maximum is the same whether or not triggers are assigned.
                availableTriggerIds[newTrigger] = false;
                if (assignDynamicTriggers)
                {
                    // Every specific of the raster that is still 0 gets the new ID, not only the
                    // first one.
                    foreach (var spec in rst.QP_BLOB.ETK_XETK_SPECIFICS)
                    {
                        if (spec.TRACE_TRIGGER == 0)
                        {
                            spec.TRACE_TRIGGER = newTrigger;
                        }
                    }
                }
            }

            // Scans down from 255 for the highest reserved ID; if none is reserved, it returns 0.
            for (int i = availableTriggerIds.Length - 1; i >= 1; i--)
            {
                if (!availableTriggerIds[i])
                {
                    if (setMaxTriggerValue)
                        traceTriggerCfg.VALUE = i.ToString();

                    return (uint)i;
                }
            }
            return 0;
        }

        private long GetNextFreeTriggerId(bool[] availableTriggerIds)
        {
            for (long i = 1; i < availableTriggerIds.Length; i++)
            {
                if (availableTriggerIds[i])
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Writes the IDs into the rasters and the maximum into the config pair.
        /// </summary>
        public void PrepareConfigurationDownload()
        {
            if (traceByValueUsed)
            {
                DetermineMaxTriggerValue(true, true);
            }
        }

        /// <summary>
        /// Writes only the maximum; the rasters keep trigger 0.
        /// </summary>
        public void PrepareA2LExport()
        {
            if (traceByValueUsed)
            {
                DetermineMaxTriggerValue(false, true);
            }
        }

        /// <summary>
        /// Writes the IDs into the rasters but leaves the config pair's VALUE unchanged.
        /// </summary>
        public void PrepareDriverConfiguration()
        {
            if (traceByValueUsed)
            {
                DetermineMaxTriggerValue(true, false);
            }
        }
    }
}
