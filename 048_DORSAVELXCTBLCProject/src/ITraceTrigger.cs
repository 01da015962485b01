using System.Collections.Generic;

namespace DORSAVEL.XCT.BLC.Project
{
    using DORSAVEL.XCT.BLC.Model;

    public interface ITraceTrigger : ITrigger
    {
        /// <summary>
        /// Gets or sets the trigger value. This setting is only needed for the "Trace by value" mode.
        /// </summary>
        ulong TriggerValue { get; set; }

        ulong TriggerAddress { get; set; }

        /// <summary>
        /// Tells whether TriggerAddress passed validation.
        /// </summary>
        bool TriggerAddressValid { get; set; }

        IDictionary<string, string> TriggerConfiguration { get; }

        /// <summary>
        /// Gets or sets the Id of the used device for the TraceTrigger. The Id is only needed for the "Trace by value" mode.
        /// </summary>
        ulong? EcuId { get; set; }

        void ExtractTraceSpecificData(TP_BLOBTRACE_TRIGGER_CFGTRACE_TRIGGER triggerCfg);

        /// <summary>
        /// Reads only the trace-by-value part of the configuration.
        /// </summary>
        void ExtractTraceByValueSetting(TP_BLOBTRACE_TRIGGER_CFGTRACE_TRIGGER triggerCfg);
    }
}
