/*
 * Grades how far configurations can be exchanged, with values 0 to 3.
 */
namespace DORSAVEL.XCT.BLC.Project
{
   public enum ExchangeabilityState
   {
      Matching,
      Exchangeable,
      NotExchangeable,
      exchangeable_unknown_status = 3,
      Full = Matching,
      /// <summary>
      /// None equals NotExchangeable (2), not 0; the default value of the enum is Matching.
      /// </summary>
      None = NotExchangeable,
      Partial = Exchangeable,
      eExact = Matching,
      eExchangeable = Exchangeable,
      eIncompatible = NotExchangeable,
      Incompatible = NotExchangeable,
      YES = Exchangeable,
      NO = NotExchangeable,
   }
}
