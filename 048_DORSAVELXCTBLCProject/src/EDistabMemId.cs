/*
 * Identifies distab memory: Core0 to Core15 take 0 to 15, Global 16, DEFAULT 17 and eUndefined 18.
 */
namespace DORSAVEL.XCT.BLC.Project
{
   public enum EDistabMemId
   {
      Core0,
      Core1,
      Core2,
      Core3,
      Core4,
      Core5,
      Core6,
      Core7,
      Core8,
      Core9,
      Core10,
      Core11,
      Core12,
      Core13,
      Core14,
      Core15,
      /// <summary>
      /// Global is 16. Id16, eGlobalDistab, on_demand and ID1 all alias it, so they compare equal.
      /// </summary>
      Global,
      DEFAULT = 17,
      eUndefined = 18,
      Id16 = Global,
      eGlobalDistab = Global,
      /// <summary>
      /// The underscored Core names alias the plain ones with identical values.
      /// </summary>
      Core_0 = Core0,
      Core_1 = Core1,
      Core_2 = Core2,
      Core_3 = Core3,
      Core_4 = Core4,
      Core_5 = Core5,
      Core_6 = Core6,
      Core_7 = Core7,
      Core_8 = Core8,
      Core_9 = Core9,
      Core_10 = Core10,
      Core_11 = Core11,
      Core_12 = Core12,
      Core_13 = Core13,
      Core_14 = Core14,
      Core_15 = Core15,
      on_demand = Global,
      ID1 = Global,
   }
}
