using System;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Reflection;

namespace Dorsavel.Base.Shared
{
/// <summary>
/// Utility methods required when handling file system and string manipulations.
/// </summary>
public sealed class Utilities
{
	/// <summary>
	/// Private constructor preventing instances from being created.
	/// </summary>
	private Utilities()
	{
	}

	/// <summary>
	/// Check if an assembley is already loaded
	/// </summary>
	/// <param name="assemblyName">Fully qualified or simple assembly name</param>
	/// <param name="loadIfNotYetLoaded">If <c>true</c> then the assembly is loaded</param>
	/// <returns>The loaded assembly or <c>null</c> if the assembly hasn't been loaded yet</returns>
	/// <exception cref="ArgumentException">If <paramref name="assemblyName"/> is an empty string.</exception>
	/// <exception cref="ArgumentNullException">If <paramref name="assemblyName"/> is <c>null</c></exception>
	public static Assembly CheckForLoadedAssembly(string assemblyName, bool loadIfNotYetLoaded)
	{
		if(assemblyName == null)
			throw new ArgumentNullException("assemblyName");

		if(assemblyName.Length == 0)
			throw new ArgumentException("Parameter is an empty string.", "assemblyName");


		Logger.Write(LogCategory.TraceMethod, string.Format(CultureInfo.InvariantCulture, "CheckForLoadedAssembly ({0})", assemblyName));

		string simpleAssemblyName = assemblyName;
		string[] parts = assemblyName.Split(",".ToCharArray());
		if(0 < parts.Length)
			simpleAssemblyName = parts[0];

		Assembly[] loadedAssemblies = AppDomain.CurrentDomain.GetAssemblies();

		for(int i = 0; i < loadedAssemblies.Length; ++i)
		{
			Assembly loadedAssembly = loadedAssemblies[i];
			// An exact, case-insensitive match on the full display name wins first, so an
			// already-loaded copy of the requested version is preferred.
			if(String.Compare(assemblyName, loadedAssembly.FullName, true, System.Globalization.CultureInfo.InvariantCulture) == 0)
			{
				Logger.Write(LogCategory.TraceFunction, "Assembly with requested version is already loaded");
				return loadedAssembly;  // if the versions are identical
			}
		}

		// if the assembly, though using a different version is already loaded return it
		for(int i = 0; i < loadedAssemblies.Length; ++i)
		{
			Assembly loadedAssembly = loadedAssemblies[i];
			// A second pass accepts any loaded version with the same simple name, so the caller
			// can receive a version other than the one it asked for.
			if(String.Compare(simpleAssemblyName, loadedAssembly.GetName().Name, true, System.Globalization.CultureInfo.InvariantCulture) == 0)
			{
				Logger.Write(LogCategory.TraceFunction, "Assembly with different version is already loaded");
				return loadedAssembly;
			}
		}

		Logger.Write(LogCategory.Info, "Assembly {0} is not yet loaded", assemblyName);
		if(loadIfNotYetLoaded)
			return LoadAssemblyFromMCD(simpleAssemblyName);
		return null;
	}	 

	/// <summary>
	/// Load an assembly from the MCD database
	/// </summary>
	/// <param name="assemblyName">Name of the assembly as registered in the MCD database.</param>
	/// <returns>Assembly-instance or <c>null</c> if the assembly couldn't be loaded.</returns>
	/// <exception cref="ArgumentException">If <paramref name="assemblyName"/> is an empty string.</exception>
	/// <exception cref="ArgumentNullException">If <paramref name="assemblyName"/> is <c>null</c></exception>
	public static Assembly LoadAssemblyFromMCD(string assemblyName)
	{
		if(assemblyName == null)
			throw new ArgumentNullException("assemblyName");

		if(assemblyName.Length == 0)
			throw new ArgumentException("Parameter is an empty string.", "assemblyName");


		Logger.Write(LogCategory.TraceMethod, string.Format(CultureInfo.InvariantCulture, "LoadAssemblyFromMCD ({0})", assemblyName));

		string simpleAssemblyName = assemblyName;
		string[] parts = assemblyName.Split(",".ToCharArray());
		if(0 < parts.Length)
			simpleAssemblyName = parts[0];

		string mcdAssemblyKey = null;
		Assembly result = null;

		StringCollection availableAssemblies = (new MCD.MCD_InstrumentedAssembly()).KeyValues();
		for(int i = 0; i < availableAssemblies.Count; ++i)
		{
			string availableAssemblyKey = availableAssemblies[i];
			string availableAssemblyName = availableAssemblyKey;
			// Registry keys are compared by their text before the first underscore, so a key such
			// as "Foo_2" matches "Foo". The first matching key wins, and later keys with the same
			// prefix are ignored.
			string[] availableAssemblyParts = availableAssemblyKey.Split("_".ToCharArray());
			if(0 < availableAssemblyParts.Length)
				availableAssemblyName = availableAssemblyParts[0];

			if(String.Compare(simpleAssemblyName, availableAssemblyName, true, System.Globalization.CultureInfo.InvariantCulture) == 0)
			{
				mcdAssemblyKey = availableAssemblyKey;
				break;  // found the right one
			}
		}

		if(null != mcdAssemblyKey)
		{
			try
			{
				MCD.Query qry  = new MCD.Query();

				if(qry.SelectByAssemblyName(mcdAssemblyKey))
				{
					// Zero or several matching registrations load nothing; the count is logged and
					// null is returned.
					if(1 == qry.Assemblies.Count)
					{
						MCD.MCD_InstrumentedAssembly assemblyFromWMI = qry.Assemblies[0] as MCD.MCD_InstrumentedAssembly;
						// The load is by path, so the assembly goes into the load-from context
						// rather than the default load context.
						result = Assembly.LoadFrom(assemblyFromWMI.PathToAssembly);
						Logger.Write(LogCategory.Info, String.Format(CultureInfo.InvariantCulture, "Loaded assembly '{0}' from path '{1}' based on MCD information", simpleAssemblyName, assemblyFromWMI.PathToAssembly));
					}
					else
						Logger.LogError(String.Format(CultureInfo.InvariantCulture, "Found {0} registered versions of assembly {1} in WMI", qry.Assemblies.Count.ToString(System.Globalization.CultureInfo.InvariantCulture), simpleAssemblyName));
				}
			}
			catch (FileNotFoundException fnfe)
			{
				Logger.LogException(fnfe, String.Format(CultureInfo.InvariantCulture, "FileNotFoundException while loading assembly {0}", mcdAssemblyKey));
			}
			catch (BadImageFormatException bife)
			{
				Logger.LogException(bife, String.Format(CultureInfo.InvariantCulture, "BadImageFormatException while loading assembly {0}", mcdAssemblyKey));
			}
			catch (PathTooLongException ptle)
			{
				Logger.LogException(ptle, String.Format(CultureInfo.InvariantCulture, "PathTooLongException while loading assembly {0}", mcdAssemblyKey));
			}			
		}

		return result;
	}	 
}
}
