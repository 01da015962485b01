namespace DORSAVEL.XCT.BLC.Project
{
   /// <summary>
   /// Matching is the default value.
   /// </summary>
   public enum ExchangeabilityState
   {
      Matching,
      Exchangeable,
      NotExchangeable,
   }
}
