using System;
using System.Resources;
using System.Globalization;
using System.Threading;
using System.Reflection;

namespace FunctionLibrary
{
  public static class ResourceInfoProvider
  {

    public static CultureInfo CurrentCulture
    {
      get { return Thread.CurrentThread.CurrentUICulture; }
      // Sets both the UI and the formatting culture, and only on the calling thread.
      set
      {
        Thread.CurrentThread.CurrentUICulture = value;
        Thread.CurrentThread.CurrentCulture = value;
      }
    }

    /// <summary>
    /// Fallback culture for unmapped application languages and for GetDefaultResourceString.
    /// </summary>
    private static CultureInfo defaultCulture = new CultureInfo("fi-FI");

    public static CultureInfo DefaultCulture
    {
      get { return defaultCulture; }
    }

    //
    // 
    // Function GetStringResourceRootName
    //
    //
    public static string GetStringResourceRootName(Assembly assembly)
    {
      // Find the resource name pattern from assembly manifest
      string[] patterns = assembly.GetManifestResourceNames();
      if (patterns == null || patterns.Length == 0)
      {
        return null;
      }

      // get the resource name
      string res = null;
      // just takes the first StringResource resource from all the given ones...
      foreach (string str in patterns)
      {
        // Takes the first manifest resource whose name contains "StringResource" and strips
        // ".resources" to get the base name ResourceManager expects. Returns null when none
        // matches.
        if (str.Contains("StringResource"))
        {
          res = str.Replace(".resources", "");
          break;
        }
      }

      return res;
    }

    //
    // 
    // Function GetResourceString
    //
    //
    public static string GetResourceString(Assembly assembly, string resourceRoot, string resourceID)
    {
      // Create a resource manager
      ResourceManager resMan = new ResourceManager(resourceRoot, assembly);

      // get the needed string representation and return it
      string res = resMan.GetString(resourceID);

      // Null when the id is missing. The current UI culture selects the resource set.
      return res;
    }

    //
    // 
    // Function GetDefaultResourceString
    //
    //
    public static string GetDefaultResourceString(Assembly assembly, string resRoot, string resID)
    {

      // Create a resource manager with specified root name and 
      // resource root, locate resource root using the given 
      // assembly instance

      ResourceManager resMan = new ResourceManager(resRoot, assembly);

      // get the needed string representation from specified 
      // resource set and return it

      string res = resMan.GetString(resID, DefaultCulture);

      return res;
    }

    //
    // 
    // Function LoadString
    //
    //
    internal static string LoadString(string resourceId, params object[] args)
    {
      // Resources are looked up in the assembly of the method that called LoadString.
      Assembly calledAssembly = Assembly.GetCallingAssembly();

      string resourceRoot = GetStringResourceRootName(calledAssembly);

      if (string.IsNullOrEmpty(resourceRoot))
      {
        // no resource available for this assembly, return null
        return null;
      }

      string resString = GetResourceString(calledAssembly, resourceRoot, resourceId);
      if (string.IsNullOrEmpty(resString))
      {
        return null;
      }

      // Returns null for a missing root or id. Otherwise the resource is a format string, so any
      // literal braces in it must be doubled.
      return string.Format(resString, args);
    }
  }
}
