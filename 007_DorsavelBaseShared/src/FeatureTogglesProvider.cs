/*
 * Asks a native library whether a named feature toggle is enabled, and treats any exception from
 * that call as the toggle being off. A static flag makes the first failure get logged while later
 * failures stay silent, yet each call still returns false.
 */
using System;
using System.Runtime.InteropServices;


namespace Dorsavel.Base.Shared
{
   public static class FeatureTogglesProvider
   {
      private static bool toggleDllLoadFailureReported = false;

      static class FeatureToggleExternal
      {
         [DllImport("Dorsavel.Base.Toggles.dll", CallingConvention = CallingConvention.Cdecl)]
         public static extern bool InitAndCheckFeatureToggle(string toggle);

         const string DorsavelBaseToggles = "Dorsavel.Base.Toggles.dll";
      }


      public static bool CheckFeatureToggle(string toggle)
      {
         // Starts false so a failed call falls through to disabled.
         bool enabled = false;

         try
         {
            enabled = FeatureToggleExternal.InitAndCheckFeatureToggle(toggle);
         } 
         catch (Exception e)
         {
            if (false == toggleDllLoadFailureReported)
            {
               Logger.LogException(e, "FeatureTogglesProvider.CheckFeatureToggle: Unable to access Dorsavel.Base.Toggles.dll, all toggles evaluate to false");
            }
            toggleDllLoadFailureReported = true;
         }

         return enabled;
      }
   }
}
