/*
 * Holds the pattern addresses, length and refresh timeout for the advanced code check. Validity
 * and an error message are exposed after CheckPlausibility.
 */
using System;

namespace DORSAVEL.XCT.BLC.Project
{
   public interface IAdvancedCodeCheck : IModifiable
   {
      UInt64 PatternAddressData { get; set; }
      UInt64 PatternAddressRam { get; set; }
      UInt64 PatternAddressWorkingPage { get; set; }

      UInt32 PatternLength { get; set; }
      UInt32 PatternRefreshTimeout { get; set; }
      
      bool Valid { get; }
      string ErrorMessage { get; }
      void HandleConfigurationEnabling(bool enabled);

      void CheckPlausibility();
   }
}
