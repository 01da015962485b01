/*
 * Lists trigger kinds 0 to 2. RisingEdge aliases Direct, and FallingEdge aliases Indirect.
 */
namespace DORSAVEL.XCT.BLC.Project
{
   public enum ETriggerType
   {
      Direct,
      Indirect,
      Dynamic = 2,
      FallingEdge = Indirect,
      RisingEdge = Direct,
      TriggerTypeDirect = Direct,
      TriggerTypeIndirect = Indirect,
   }
}
