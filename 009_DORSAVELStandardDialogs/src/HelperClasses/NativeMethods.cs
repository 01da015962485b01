using System;
using System.Runtime.InteropServices;

namespace DORSAVEL.StandardDialogs.HelperClasses
{
	/// <summary>
	/// kernel32 calls for the user interface language of the system (under Mono mapped to
	/// stubs/Native.GUI through DORSAVEL.StandardDialogs.dll.config).
	/// </summary>
	[ComVisible(false)]
	internal static class NativeMethods
	{
		public const uint MUI_LANGUAGE_ID = 0x4;

		[DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
		[return: MarshalAs(UnmanagedType.Bool)]
		public static extern bool GetSystemPreferredUILanguages(uint dwFlags, ref uint pulNumLanguages, IntPtr pwszLanguagesBuffer, ref uint pcchLanguagesBuffer);

		[DllImport("kernel32.dll")]
		public static extern int GetSystemDefaultLCID();
	}
}
