namespace DORSAVEL.XCT.BLC.Project
{
   /// <summary>
   /// Core0 to Core15 take values 0 to 15 and Global takes 16. Inserting a member moves Global's
   /// value.
   /// </summary>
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
      Global,
      DEFAULT = 17,
      eUndefined = 18,
      Id16 = Global,
      eGlobalDistab = Global,
      on_demand = Global,
      ID1 = Global,
   }
}
