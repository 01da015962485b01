namespace Dorsavel.Base.UI.Framework.Help.HelpCore
{
    using System;
    using System.Reflection;
    
    using Dorsavel.Base.Shared;
    
    /// <summary>Class used to load a class which implements T from an assembly.</summary>
    /// <typeparam name="T">Type of plugin to load.</typeparam>
    /// <remarks>
    /// As a general rule any class that needs to exchange data with another class
    /// with different AppDomain needs to be descendant of MarshalByRefObject.
    /// </remarks>
    public sealed class PluginLoader<T>
    {
        /// <summary>Loads a T-derived class from an assembly.</summary>
        /// <param name="path">Path to the assembly.</param>
        /// <returns>A class of type T or null if anything goes wrong.</returns>
        public T LoadFromAssembly(string path)
        {
            // Stays default(T) (null for reference types) when the assembly cannot be loaded or
            // holds no matching type.
            T result = default(T);
            try
            {
                // Assembly.LoadFrom loads into the current AppDomain, so the assembly stays loaded
                // for the life of the process.
                result = LoadFromAssembly(Assembly.LoadFrom(path));
            }
            catch(Exception e)
            {
                // Every failure, including a bad path or a load error, is logged and swallowed;
                // callers only see a null result.
                Logger.LogException(e, 
                                    "Caught exception while loading {0} instance from assembly at {1}. Returning null now", 
                                    typeof(T).FullName, 
                                    path);
            }
            return result;
        }
        
        /// <summary>Loads a T-derived class from an Assembly instance.</summary>
        /// <param name="loadedAssembly">The assembly to load from.</param>
        /// <returns>A class of type T or null if anything goes wrong.</returns>
        public T LoadFromAssembly(Assembly loadedAssembly)
        {
            T result = default(T);
            try
            {
                // Only public types are searched, and the first one that matches wins; any later
                // matches are ignored.
                foreach (Type tipe in loadedAssembly.GetExportedTypes())
                {
                    // check whether the type implements T
                    if (tipe.GetInterface(typeof(T).FullName) != null)
                    {
                        // CreateInstance needs a public parameterless constructor; without one the
                        // exception is logged and null is returned.
                        result = (T)loadedAssembly.CreateInstance(tipe.FullName);
                        break;
                    }
                }
            }
            catch(Exception e)
            {
                Logger.LogException(e, 
                                    "Caught exception while loading {0} instance from assembly {1}. Returning null now", 
                                    typeof(T).FullName, 
                                    loadedAssembly.FullName);
            }
            return result;
        }
    }
}
