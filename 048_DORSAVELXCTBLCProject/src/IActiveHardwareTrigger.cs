/*
 * Describes a trigger active on the device. It is comparable so triggers can be ordered, tracks
 * the rasters that own it, and converts to and from the trigger data-model entry.
 */
using System;

using FL = FunctionLibrary;

namespace DORSAVEL.XCT.BLC.Project
{
   public interface IActiveHardwareTrigger : IModifiable, IComparable
   {
      event ActiveHardwareTriggerEventHandler AfterTriggerTypeChanged;
      /// <summary>
      /// Number is unsigned while EcuId is signed 64-bit.
      /// </summary>
      UInt64               Number            { get; set; }
      ETriggerType         TriggerType       { get; set; }
      Int64                EcuId             { get; set; }
      bool                 Valid             { get; }
      string               ErrorMessage      { get; set; }
      IConfigRaster[] OwningRasters { get; }

      void AddOwner(IConfigRaster owner);
      /// <summary>
      /// Returns a bool, presumably reporting whether the owner was removed.
      /// </summary>
      bool RemoveOwner(IConfigRaster owner);

      void Populate(TP_BLOBTRIGGER_CFGTRIGGER trigger);
      void ExtractData (TP_BLOBTRIGGER_CFGTRIGGER trigger);
   }
}
