namespace Dorsavel.Base.UI.Framework.Help.HelpCore
{
    using System;
    
    using Microsoft.Win32;

    using Shared;
    
    /// <summary>Helper class to locate the OnlineHelpDeveloperUI.</summary>
    public sealed class RegistryEditorLocator : IEditorLocator
    {
        #region static
        
        #region private methods
        #endregion
        #endregion

        #region fields
        // constants
        private readonly string regKey    = @"HKEY_CURRENT_USER\Software\DORSAVEL\General";
        /// <summary>
        /// Used only when the HKCU value is missing or empty, so a per-user setting overrides the
        /// machine-wide one.
        /// </summary>
        private readonly string altRegKey = @"HKEY_LOCAL_MACHINE\SOFTWARE\DORSAVEL\General";
        private readonly string regValue  = "OnlineHelpDeveloper";
        // caches
        private IOnlineHelpDeveloperUI cachedUI;
        #endregion
 
        #region properties
        /// <summary>Returns the assembly that contains the editor.</summary>
        /// <remarks>Lookup is done using registry entries under HKCU\DORSAVEL\General or HKLM\DORSAVEL\General.</remarks>
        /// <returns>Assembly object. Null if FAILURE  occurs.</returns> 
        public IOnlineHelpDeveloperUI Editor
        {
            get
            {
                // return valie which we retrieved from assembly
                IOnlineHelpDeveloperUI result = cachedUI;
                // The registry is read on every access, even when a cached editor already exists.
                string regLocation = ReadPath();
                // With no cached editor and no registry path, loading is skipped and the result
                // stays null.
                if(result == null && string.IsNullOrEmpty(regLocation))
                {
                    Logger.LogError("Failed to read OnlineHelpDeveloper path from registry keys {0} and {1}",
                                    this.regKey, this.altRegKey);
                }
                else if (result== null)
                {
                    // Null when the assembly cannot be loaded or exposes no IOnlineHelpDeveloperUI
                    // type; the loader logs the cause.
                    result = LoadUI(regLocation);
                }
                // couldn't be loaded
                if(result == null)
                {
                    Logger.LogError("Failed to load assembly containing the IOnlineHelpDeveloper. Returning null now search Path: " + regLocation);
                }
                // update cache
                cachedUI = result;
                // A null result is also cached, so the next access tries the registry and load
                // again.
                return result;
            }
        }

        #endregion
        
        #region methods
        
        private string ReadPath()
        {
            string result = string.Empty;
            // read address from registry (HCKU)
            try
            {
                // The key must be a full root path such as HKEY_CURRENT_USER; GetValue returns
                // null when the key is missing, which the empty check below treats like an empty
                // value.
                result = Registry.GetValue(regKey, regValue, string.Empty) as string;
            }
            catch(Exception e)
            {
                Logger.LogException(e, 
                                    "Caught exception while reading assembly path from Registry key {0}",
                                    regKey);
                result = string.Empty;
            }
            // read address from registry (HKLM). used if not overriden in HKCU
            if(string.IsNullOrEmpty(result))
            {
                try
                {
                    result = Registry.GetValue(altRegKey, regValue, string.Empty) as string;
                }
                catch(Exception e)
                {
                    Logger.LogException(e, 
                                        "Caught exception while reading assembly path from Registry key {0}. Returning string.Empty now",
                                        altRegKey);
                    result = string.Empty;
                }
            }
            // Empty or null means neither hive held a usable path.
            return result;
        }
        
        /// <summary>Loads the Online Help Developer from a path.</summary>
        /// <param name="pathToAssembly">Path to the Assembly.</param>
        /// <returns>A IOnlinHelpDeveloper object. Null in case of an error.</returns>
        private IOnlineHelpDeveloperUI LoadUI(string pathToAssembly)
        {
            PluginLoader<IOnlineHelpDeveloperUI> pl = new PluginLoader<IOnlineHelpDeveloperUI>();
            return pl.LoadFromAssembly(pathToAssembly);
        }

        #endregion
   }
}
