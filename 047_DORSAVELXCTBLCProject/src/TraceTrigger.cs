/*
 * Models a trace trigger with an ID, an optional ECU ID, a watch address, a trigger value and a
 * free key/value configuration, and converts it to and from the trace trigger section of the
 * export blob. The instance methods write either one definition per trigger with its configuration
 * pairs or, in trace-by-value mode, one shared definition with ID 0. That shared definition's only
 * pair holds the largest trigger value of all trace triggers. The static helpers work the other
 * way: they find the blob section for a device, pick a definition from it and turn its pairs into
 * a dictionary, which is also how by-value mode is detected.
 */
using System;
using System.Collections.Generic;
using FunctionLibrary;

namespace DORSAVEL.XCT.BLC.Project
{
    internal class TraceTrigger : Trigger, ITraceTrigger
    {
        /// <summary>
        /// Reserved configuration key that marks the by-value definition, so it is never exported
        /// among a trigger's own pairs.
        /// </summary>
        public const string MAX_TRIGGER_VALUE = "MaxTriggerValue";

        private ulong triggerValue;
        private ulong triggerAddress;
        private ulong? ecuId;
        private bool triggerAddressValid = true;
        /// <summary>
        /// When the constructor gets a dictionary, it replaces this one. That dictionary is stored
        /// as is, so later changes the caller makes to it show up here.
        /// </summary>
        private IDictionary<string, string> triggerConfiguration = new Dictionary<string, string>();

        public TraceTrigger(uint id, ulong triggerAddress, IDictionary<string, string> configuration, ulong? ecuId, ITriggers triggers) : base(id, triggers) 
        {
            this.triggerAddress = triggerAddress;
            // The trigger value starts equal to the ID until it is set separately.
            triggerValue = id;
            this.ecuId = ecuId;
            if (configuration != null)
            {
                triggerConfiguration = configuration;
            }
        }

        ulong ITraceTrigger.TriggerValue
        {
            get { return this.triggerValue; }
            set
            {
                if (this.triggerValue != value)
                {
                    this.triggerValue = value;
                    m_modificationController.Modified = true;
                }
            }
        }

        ulong ITraceTrigger.TriggerAddress
        {
            get { return this.triggerAddress; }
            set
            {
                if (this.triggerAddress != value)
                {
                    this.triggerAddress = value;
                    m_modificationController.Modified = true;
                }
            }
        }

        ulong? ITraceTrigger.EcuId
        {
            get { return this.ecuId; }
            set
            {
                if (this.ecuId != value)
                {
                    this.ecuId = value;
                    m_modificationController.Modified = true;
                }
            }
        }

        /// <summary>
        /// Unlike the other properties, setting this flag does not mark the trigger modified.
        /// </summary>
        public bool TriggerAddressValid {
            get { return this.triggerAddressValid; }
            set { this.triggerAddressValid = value; }
        }

        IDictionary<string, string> ITraceTrigger.TriggerConfiguration
        {
            get { return this.triggerConfiguration; }
        }

        void ITraceTrigger.ExtractTraceSpecificData(TP_BLOBTRACE_TRIGGER_CFGTRACE_TRIGGER triggerCfg)
        {
            triggerCfg.TRACE_TRIGGER_ID = ((ITrigger)this).ID;
            triggerCfg.ADDRESS = this.triggerAddress;
            // The ECU ID element is created only when a value is present.
            if (ecuId != null)
            {
                triggerCfg.ECU_ID = new TP_BLOBTRACE_TRIGGER_CFGTRACE_TRIGGERECU_ID();
                triggerCfg.ECU_ID.ECU_ID_VALUE = (ulong) ecuId;
            }
            // Works in two passes: the first counts entries other than MaxTriggerValue to size the
            // array, and the second fills it. Example: {mode: a, MaxTriggerValue: 9, level: 2}
            // gives an array of two pairs. When the dictionary is empty or holds only
            // MaxTriggerValue, XETK_CONFIG_PAIRS is left as it was.
            if (triggerConfiguration.Count > 0)
            {
                int counter = 0;
                foreach (KeyValuePair<string, string> kvp in triggerConfiguration)
                {
                    if (!kvp.Key.Equals(MAX_TRIGGER_VALUE))
                    {
                        counter++;
                    }
                }
                if (counter > 0)
                {
                    triggerCfg.XETK_CONFIG_PAIRS = new TP_BLOBTRACE_TRIGGER_CFGTRACE_TRIGGERCONFIG[counter];
                    int i = 0;
                    foreach (KeyValuePair<string, string> kvp in triggerConfiguration)
                    {
                        if (!kvp.Key.Equals(MAX_TRIGGER_VALUE))
                        {
                            TP_BLOBTRACE_TRIGGER_CFGTRACE_TRIGGERCONFIG triggerConfig = new TP_BLOBTRACE_TRIGGER_CFGTRACE_TRIGGERCONFIG();
                            triggerConfig.PARAMETER = kvp.Key;
                            triggerConfig.VALUE = kvp.Value;
                            triggerCfg.XETK_CONFIG_PAIRS[i++] = triggerConfig;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds the single shared by-value definition from ID 0, this trigger's address and one
        /// MaxTriggerValue pair. That pair holds, as decimal text, the largest TriggerValue over
        /// all trace triggers of the collection. Example: values 3, 7 and 5 give "7", and with no
        /// triggers it is "0". This trigger's own configuration and ECU ID are not written.
        /// </summary>
        void ITraceTrigger.ExtractTraceByValueSetting(TP_BLOBTRACE_TRIGGER_CFGTRACE_TRIGGER triggerCfg)
        {
            triggerCfg.TRACE_TRIGGER_ID = 0;
            triggerCfg.ADDRESS = this.triggerAddress;
            triggerCfg.XETK_CONFIG_PAIRS = new TP_BLOBTRACE_TRIGGER_CFGTRACE_TRIGGERCONFIG[1];
            TP_BLOBTRACE_TRIGGER_CFGTRACE_TRIGGERCONFIG triggerConfig = new TP_BLOBTRACE_TRIGGER_CFGTRACE_TRIGGERCONFIG();
            triggerConfig.PARAMETER = MAX_TRIGGER_VALUE;
            ITriggers triggers = ((ITrigger)this).Triggers;
            ulong max = 0;
            foreach (ITraceTrigger trigger in triggers.TraceTrigger)
            {
                if (trigger.TriggerValue > max)
                {
                    max = trigger.TriggerValue;
                }
            }
            triggerConfig.VALUE = max.ToString();
            triggerCfg.XETK_CONFIG_PAIRS[0] = triggerConfig;
        }

        public override void ExtractData(RASTERSRASTERQP_BLOBETK_XETK_SPECIFIC ohiXETK_SPECIFIC)
        {
            if (!((ITrigger)this).HasOwner)
            {
                return;
            }

            base.ExtractData(ohiXETK_SPECIFIC);
            ohiXETK_SPECIFIC.TRIGGER_NO = -1;
            ohiXETK_SPECIFIC.TIMER = -1;
            ohiXETK_SPECIFIC.STIM_EVENT = -1;
            ohiXETK_SPECIFIC.START_MEASUREMENT_EVENT = -1;
            // In by-value mode the exported TRACE_TRIGGER is the trigger value; otherwise it is
            // the ID.
            if (((ITrigger)this).Triggers.TraceTriggerByValue)
            {
                ohiXETK_SPECIFIC.TRACE_TRIGGER = (long)this.triggerValue;
            }
            else
            {
                ohiXETK_SPECIFIC.TRACE_TRIGGER = (long)((ITrigger)this).ID;
            }
        }

        public override string Name 
        {
            get 
            {
                // ID 0 is shown with a fixed resource text instead of the owner raster's name.
                if (((ITrigger)this).ID == 0)
                {
                    return ServiceProxy.ResourceService.LoadString("Text.Trigger.TraceTrigger.Dynamic");
                }
                if (((ITrigger)this).HasOwner)
                {
                    return ((ITrigger)this).Owner.ProjectRaster.Name;
                }
                return "";
            }
        }

        /// <summary>
        /// Removing the last owner also deletes the trigger from its collection.
        /// </summary>
        public override void RemoveOwner(IConfigRaster owner)
        {
            base.RemoveOwner(owner);
            if (!((ITrigger)this).HasOwner)
            {
                ((ITrigger) this).Triggers.DeleteTraceTrigger(this);
            }
        }

        /// <summary>
        /// Two trace triggers are equal when their names match, and objects that are not trace
        /// triggers never are.
        /// </summary>
        public override bool Equals(object obj)
        {
            ITraceTrigger other = obj as ITraceTrigger;
            return other != null && ((ITrigger)this).Name.Equals(other.Name);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Returns null for an ID that IsValidTraceTriggerId rejects, when the device has no
        /// section, or when the section lists no definitions. Otherwise any definition carrying
        /// MaxTriggerValue is returned as soon as the loop meets it, ahead of an ID match. Failing
        /// that, the result is the first definition whose ID equals triggerId. Example: with
        /// definitions of IDs 1, 2 and 0 where only ID 0 has MaxTriggerValue, asking for 2 yields
        /// the ID 0 definition.
        /// </summary>
        public static TP_BLOBTRACE_TRIGGER_CFGTRACE_TRIGGER GetTraceTriggerDefinition(TP_BLOB ohiTpBlob, Int64 triggerId, ulong deviceId)
        {
            if (!IsValidTraceTriggerId(triggerId))
            {
                return null;
            }

            TP_BLOBTRACE_TRIGGER_CFG traceTriggerCfg = FindTraceTriggerCfg(ohiTpBlob.TRACE_TRIGGER_CFG, deviceId);

            if (traceTriggerCfg == null || traceTriggerCfg.TRACE_TRIGGER == null)
            {
                return null;
            }

            TP_BLOBTRACE_TRIGGER_CFGTRACE_TRIGGER lastTriggerDef = null;
            foreach (TP_BLOBTRACE_TRIGGER_CFGTRACE_TRIGGER triggerDef in traceTriggerCfg.TRACE_TRIGGER)
            {
                var config = ExtractTraceTriggerConfiguration(triggerDef);
                if (config.ContainsKey(MAX_TRIGGER_VALUE))
                {
                    return triggerDef;
                }

                if (lastTriggerDef == null && (long)triggerDef.TRACE_TRIGGER_ID == triggerId)
                {
                    lastTriggerDef = triggerDef;
                }
            }

            return lastTriggerDef;
        }

        /// <summary>
        /// Takes the first section whose ETK_XETK_REF list contains the device ID, and returns null
        /// when none does or the array is null.
        /// </summary>
        private static TP_BLOBTRACE_TRIGGER_CFG FindTraceTriggerCfg(TP_BLOBTRACE_TRIGGER_CFG[] traceTriggerCfgs, ulong deviceId)
        {
            if (traceTriggerCfgs != null)
            {
                foreach (TP_BLOBTRACE_TRIGGER_CFG tmp in traceTriggerCfgs)
                {
                    if (ArrayFunctions.ContainsElement(tmp.ETK_XETK_REF, deviceId, true))
                    {
                        return tmp;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Combines the lookup with the conversion and gives null when no definition is found.
        /// </summary>
        public static IDictionary<string, string> ExtractTraceTriggerConfiguration(TP_BLOB ohiTpBlob, Int64 triggerId, ulong deviceId)
        {
            TP_BLOBTRACE_TRIGGER_CFGTRACE_TRIGGER triggerDef = GetTraceTriggerDefinition(ohiTpBlob, triggerId, deviceId);
            return ExtractTraceTriggerConfiguration(triggerDef);
        }

        /// <summary>
        /// A null definition gives null; otherwise the result is a new dictionary, which is empty
        /// when there are no pairs. A repeated parameter keeps its first value.
        /// </summary>
        public static IDictionary<string, string> ExtractTraceTriggerConfiguration(TP_BLOBTRACE_TRIGGER_CFGTRACE_TRIGGER triggerDef)
        {
            if (triggerDef == null)
            {
                return null;
            }

            IDictionary<string, string> triggerConfig = new Dictionary<string, string>();

            if (triggerDef.XETK_CONFIG_PAIRS != null)
            {
                
                foreach (TP_BLOBTRACE_TRIGGER_CFGTRACE_TRIGGERCONFIG tracePair in triggerDef.XETK_CONFIG_PAIRS)
                {
                    if (!triggerConfig.ContainsKey(tracePair.PARAMETER))
                    {
                        triggerConfig.Add(tracePair.PARAMETER, tracePair.VALUE);
                    }
                }
            }

            return triggerConfig;
        }

        /// <summary>
        /// Asks for ID 1 only to reach the lookup, assuming that ID is accepted as valid. Because a
        /// MaxTriggerValue definition is returned ahead of any ID match, the result is true when
        /// the device's section holds such a definition. It is false when only a plain ID 1
        /// definition or no definition is found.
        /// </summary>
        public static bool IsTraceByValueConfigured(TP_BLOB ohiTpBlob, ulong deviceId)
        {
            if (ohiTpBlob == null)
            {
                return false;
            }

            TP_BLOBTRACE_TRIGGER_CFGTRACE_TRIGGER triggerDef = GetTraceTriggerDefinition(ohiTpBlob, 1, deviceId);
            if (triggerDef == null)
            {
                return false;
            }

            IDictionary<string, string> triggerConfig = ExtractTraceTriggerConfiguration(triggerDef);
            if (triggerConfig != null && triggerConfig.ContainsKey(MAX_TRIGGER_VALUE))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Uses the same lookup as IsTraceByValueConfigured and returns the found definition's ECU
        /// ID as decimal text. It returns null when there is no blob, no definition or no ECU ID.
        /// </summary>
        public static string GetTraceTriggerByValueEcuIdOffset(TP_BLOB blob, ulong deviceId)
        {
            if (blob == null)
            {
                return null;
            }

            TP_BLOBTRACE_TRIGGER_CFGTRACE_TRIGGER triggerDef = GetTraceTriggerDefinition(blob, 1, deviceId);
            if (triggerDef == null)
            {
                return null;
            }

            if (triggerDef.ECU_ID != null)
            {
                return triggerDef.ECU_ID.ECU_ID_VALUE.ToString();
            }

            
            return null;
        }
    }
}
