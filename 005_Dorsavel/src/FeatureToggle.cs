/*
 * Calls a native toggle check in Dorsavel.Base.Toggles.dll. IsToggleEnabled passes the toggle name
 * through unchanged.
 */
using System.Runtime.InteropServices;

public static class FeatureToggle {
	[DllImport("Dorsavel.Base.Toggles.dll", EntryPoint = "InitAndCheckFeatureToggle", CallingConvention = CallingConvention.Cdecl)]
	public static extern bool InitAndCheckFeatureToggle(string toggle);

	public static bool IsToggleEnabled(string toggle) {
        return InitAndCheckFeatureToggle(toggle);
    }
}
