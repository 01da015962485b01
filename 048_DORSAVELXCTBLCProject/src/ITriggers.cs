/*
 * Collects hardware, timer and trace triggers and looks them up by name or numeric id. Timer and
 * trace triggers are created with an owning IConfigRaster and can be deleted. Stim and
 * start-measurement events are created per owner as well. It also keeps a trace-by-value switch,
 * an ECU id offset string with its error text, an overall validity flag, and a way to notify
 * listeners that triggers were updated.
 */
namespace DORSAVEL.XCT.BLC.Project
{
    using System.Collections.Generic;

    using FunctionLibrary;

    using DORSAVEL.XCT.BLC.Model;

    public interface ITriggers : IModifiable, INotifiable
    {
        IList<IHardwareTrigger> HardwareTrigger { get; }

        IList<ITimerTrigger> TimerTrigger { get; }

        IList<ITraceTrigger> TraceTrigger { get; }

        string EcuIdOffset { get; set; }

        ITimerTrigger GetTimerTrigger(string name);

        ITimerTrigger GetTimerTrigger(ulong id);

        IHardwareTrigger GetDynamicHardwareTrigger();

        ITraceTrigger GetDynamicTraceTrigger();

        /// <summary>
        /// Hardware triggers are only looked up by id. This interface has no method to create them,
        /// only ResetHardwareTriggers.
        /// </summary>
        IHardwareTrigger GetHardwareTrigger(ulong id);

        ITraceTrigger GetTraceTrigger(string name);

        ITraceTrigger GetTraceTrigger(ulong id);

        /// <summary>
        /// Stim and start-measurement events use a 32-bit id, while the other lookups take 64-bit
        /// ids.
        /// </summary>
        IStimEvent GetStimEvent(uint id);

        IStartMeasurementEvent GetStartMeasurementEvent(uint id);

        void Populate(IModelData modelData);

        void ExtractData(ETK_XETK_DATA ohiData);

        /// <summary>
        /// The short overload leaves out the id and the notify flag. The long overload accepts a
        /// nullable id, so a caller may pass none.
        /// </summary>
        void CreateTimerTrigger(IConfigRaster owner, ulong time);

        void CreateTimerTrigger(IConfigRaster owner, ulong? id, ulong time, bool notify);

        void DeleteTimerTrigger(ITimerTrigger timerTrigger);

        /// <summary>
        /// The ECU id is nullable here as well, matching ITraceTrigger.EcuId.
        /// </summary>
        void CreateTraceTrigger(IConfigRaster owner, ulong address, IDictionary<string, string> configuration, ulong? ecuId);

        void CreateTraceTrigger(IConfigRaster owner, ulong? id, ulong address, IDictionary<string, string> configuration, ulong? ecuId, bool notify);

        void DeleteTraceTrigger(ITraceTrigger traceTrigger);

        void CreateStimEvent(IConfigRaster owner);

        void CreateStartMeasurementEvent(IConfigRaster owner);

        void ResetHardwareTriggers();

        void NotifyTriggersUpdated();

        /// <summary>
        /// This function checks if the Trigger View is Plausible and Valid.
        /// </summary>
        void PlausibilityCheck();
       
        bool TraceTriggerByValue { get; set; }

        string EcuIdError { get; }

        bool Valid { get; }
    }
}
