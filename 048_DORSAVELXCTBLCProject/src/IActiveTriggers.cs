/*
 * Manages the set of active hardware triggers, capped by MaxHwTriggerCount. It adds, removes and
 * looks up triggers, and converts them to and from the data model.
 */
using System;

namespace DORSAVEL.XCT.BLC.Project
{
   public interface IActiveTriggers : IModifiable
   {
      int MaxHwTriggerCount { get; set; }

      IActiveHardwareTrigger DynamicHardwareTrigger { get; }
      IActiveHardwareTrigger[] HardwareTriggers { get; }

      string ErrorMessage { get; }
      void CheckPlausibility();

      IActiveHardwareTrigger AddHardwareTrigger();
      void AddRemainingHardwareTriggers();
      bool RemoveHardwareTrigger(IActiveHardwareTrigger trigger);
      IActiveHardwareTrigger GetHardwareTrigger(UInt64 triggerNumber);
      /// <summary>
      /// The device id is UInt64 when populating but Int32 when extracting, so callers must convert
      /// between the two.
      /// </summary>
      void Populate(ETK_XETK_DATA ohiData, UInt64 deviceId);
      void ExtractData(ETK_XETK_DATA ohiData, Int32 deviceId);
      void ApplyUsedTriggers(ITriggers triggers);
   }
}
