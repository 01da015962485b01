using System;
using Microsoft.Win32;
using Dorsavel.Base.Shared;

namespace Dorsavel.Base.UI.Framework.Help.HelpGrabber {
	
	/// <summary>Reads and saves the current helpmode from registry.</summary>
	public sealed class RegistryModeReader: IModeReader {
		
		/// <summary>
		/// Both the current-user key and the machine key are written on save; on read the
		/// current-user key comes first.
		/// </summary>
		private string regKey = @"HKEY_CURRENT_USER\Software\DORSAVEL\General";
		
		private string altRegKey = @"HKEY_LOCAL_MACHINE\SOFTWARE\DORSAVEL\General";
		
		private string regValue = "HelpMode";

		/// <summary>Saves the current help mode to registry.</summary>
		/// <param name="newMode"><see cref="HelpModes">The new mode the help should work in.</see></param>
		public void SaveHelpMode(HelpModes newMode) {
			// Any value other than ShowControl or ShowEditor is saved as ShowHelp, matching the
			// default used on read.
			string mode;
			switch(newMode) {
				case HelpModes.ShowControl:
					mode = "ShowControl";
					break;
				case HelpModes.ShowEditor:
					mode = "ShowEditor";
					break;
				default:
					mode = "ShowHelp";
					break;
			}
			SaveHelpMode(mode);
		}
		
		/// <summary>Saves the current help mode to registry.</summary>
		/// <param name="newMode">The new mode the help should work in. Must be ShowHelp, ShowControl or ShowEditor!</param>
		private void SaveHelpMode(string newMode) {
			try {
				Registry.SetValue(regKey, regValue, newMode);
				// Writing to HKEY_LOCAL_MACHINE usually needs administrator rights; if it fails,
				// the exception is logged, and the current-user value has already been written.
				Registry.SetValue(altRegKey, regValue, newMode);
			} catch (Exception e) {
				Logger.LogException(e, "Caught exception while trying to save help mode to registry.");
			}
		}

		public HelpModes HelpMode {
			// Reads the registry on every call, so a mode saved elsewhere takes effect without
			// restarting.
			get { return ReadModeFromRegistry(); }
		}
		
		// Methode reads current help mode from registry
		// ShowHelp is default
		private HelpModes ReadModeFromRegistry() {
			string mode = null;
			
			try {
				mode = Registry.GetValue(regKey, regValue, string.Empty) as string;
			}  catch(Exception e) {
				Logger.LogException(e, "Exception while getting help mode from Registry key '{0}'", regKey);
			}
			
			// A missing value, an empty string or a value that is not a string (the "as string"
			// cast gives null) all fall through to the machine key.
			if (string.IsNullOrEmpty(mode)) {
				Logger.LogWarning("Could not get an help mode from Registry key '{0}', trying '{1}'", regKey, altRegKey);
				try {
					mode = Registry.GetValue(altRegKey, regValue, "") as string;
				} catch(Exception e) {
					Logger.LogException(e, "Exception while getting help mode from Registry key '{0}'", altRegKey);
				}
			}
			
			HelpModes retMode = HelpModes.ShowHelp;
			
			if (string.IsNullOrEmpty(mode)) {
				Logger.LogWarning("Could not get an help mode from Registry keys '{0}' and '{1}', assuming standard behavior", regKey, altRegKey);
			} else {
				// Matching is case-sensitive; anything else, such as "showhelp", falls back to
				// ShowHelp.
				switch (mode) {
					case "ShowHelp":
						retMode = HelpModes.ShowHelp;
						break;
					case "ShowControl":
						retMode = HelpModes.ShowControl;
						break;
					case "ShowEditor":
						retMode = HelpModes.ShowEditor;
						break;
					default:
						Logger.LogWarning("Invalid help mode found in Registry, assuming standard behavior", regKey, altRegKey);
						break;
				}
			}
			return retMode;
		}
	}
}
