/*
 * Loads assemblies that the runtime cannot find by itself, using directories registered through
 * AddPath. The constructor hooks the current AppDomain's AssemblyResolve and ResourceResolve
 * events. AddPath turns a path into a file URI, records the directory in m_paths, indexes its
 * *.dll files by name in m_assemblies and, for Recursive, repeats for every subdirectory. On a
 * resolve request the simple name before the first comma is looked up in the index first; if that
 * fails, every registered directory is probed in key order. Resource requests, and assembly names
 * containing ".resources", get null.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Security;
using Solrolin.Framework.Core.Logging;

namespace Solrolin.Framework.Core.Assemblies
{
  /// <summary>
  /// Diese Klasse implementiert einen AssemblyResolver.
  /// Verknüpft die AssemblyResolveMethode mit Zugriff auf die AppDomain.
  /// </summary>
  internal sealed class AssemblyResolver : IAssemblyResolver
  {
    /// <summary>
    /// Keys are directory URI strings and values are null, so this works as a set of visited
    /// directories; the sorted keys fix the order in which LoadFromPath probes them.
    /// </summary>
    private SortedList m_paths = new SortedList();
    /// <summary>
    /// Maps a DLL file name without extension to the directory it was first found in; the default
    /// comparer makes lookups case-sensitive.
    /// </summary>
    private Dictionary<string, Uri> m_assemblies = new Dictionary<string, Uri>();

    /// <summary>
    /// Im Konstruktor wird die Routine zur Auswertung der Nachricht
    /// "AssemblyResolve" an die AppDomain gebunden.
    /// </summary>
    public AssemblyResolver()
    {
      try
      {
        AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(OnResolveAssembly);
        AppDomain.CurrentDomain.ResourceResolve += new ResolveEventHandler(OnResolveResource);
      }
      catch (SecurityException ex)
      {
        // The failure is logged and rethrown, so no resolver is created without its handlers.
        DefaultApplicationLog.AddEntry(string.Format(CultureInfo.InvariantCulture, "Call to unsecured member was stopped by code access security! {0}", ex.Message), MessageType.Warning);
        throw;
      }
    }

    /// <summary>
    /// Fügt einen Pfad zur Liste der Suchpfade
    /// </summary>
    public void AddPath(string path, PathResolvingPolicy resolvingPolicy)
    {
      // Relative paths are taken against the application root directory.
      if (!Path.IsPathRooted(path))
        path = Path.Combine(FrameworkApplication.Instance.GetDirectory(FrameworkDirectory.ApplicationRootDirectory), path);
      Uri uri = new Uri(path);
      if (!uri.IsFile)
      {
        DefaultApplicationLog.AddEntry(string.Format(CultureInfo.InvariantCulture, "AssemblyResolver: Ignoring {0} because it's not a file", path), MessageType.Debug);
      }
      else
      {
        // A directory already registered is skipped, so repeated or overlapping calls neither
        // rescan nor recurse again.
        if (m_paths.ContainsKey(uri.ToString()))
          return;
        m_paths.Add(uri.ToString(), null);
        FindAssemblies(uri);
        // Flat and its alias names stop here; only Recursive descends.
        if (resolvingPolicy != PathResolvingPolicy.Recursive)
          return;
        AddSubdirectories(uri);
      }
    }

    private void AddSubdirectories(Uri uri)
    {
      // Each subdirectory goes back through AddPath, so it is deduplicated and indexed like the
      // top level.
      foreach (string directory in Directory.GetDirectories(uri.LocalPath))
        AddPath(directory, PathResolvingPolicy.Recursive);
    }

    private void FindAssemblies(Uri uri)
    {
      foreach (string file in Directory.GetFiles(uri.LocalPath, "*.dll"))
      {
        string withoutExtension = Path.GetFileNameWithoutExtension(file);
        // The first directory scanned wins: if Foo.dll exists in both A and B and A is added
        // first, "Foo" keeps pointing at A.
        if (!m_assemblies.ContainsKey(withoutExtension))
          m_assemblies.Add(withoutExtension, uri);
      }
    }

    /// <summary>
    /// Lädt eine Assembly per LoadFrom Methode aus der im Dictionary gespeicherten Adresse.
    ///
    /// Suche in bekannten Assemblies
    /// </summary>
    private Assembly LoadFromName(string[] infos)
    {
      try
      {
        // Any load failure, such as a removed or invalid file, is swallowed and yields null, so
        // LoadAssembly falls back to LoadFromPath.
        return Assembly.LoadFrom(Path.Combine(m_assemblies[infos[0]].LocalPath, infos[0] + ".dll"));
      }
      catch (Exception)
      {
      }
      return null;
    }

    private Assembly LoadFromPath(string[] infos)
    {
      string str = infos[0];
      foreach (string path in (IEnumerable) m_paths.Keys)
      {
        string path2 = Path.Combine(new Uri(path).LocalPath, str + ".dll");
        // Only files that exist are tried; a failed load is logged and the next directory is
        // probed.
        if (File.Exists(path2))
        {
          try
          {
            Assembly assembly = Assembly.LoadFrom(path2);
            if (assembly != null)
            {
              DefaultApplicationLog.AddEntry(string.Format(CultureInfo.InvariantCulture, "AssemblyResolver: Loaded assembly from path {0}", path2), MessageType.Debug);
              return assembly;
            }
          }
          catch (Exception ex)
          {
            DefaultApplicationLog.AddEntry(string.Format(CultureInfo.InvariantCulture, "AssemblyResolver: Failed to load assembly from path {0} because of {1}", path2, ex.Message), MessageType.Debug);
          }
        }
      }
      DefaultApplicationLog.AddEntry(string.Format(CultureInfo.InvariantCulture, "AssemblyResolver: No suitable assembly found for {0}", str), MessageType.Debug);
      return null;
    }

    /// <summary>Event zum Auflösen einer Assembly-Abhängigkeit.</summary>
    private Assembly OnResolveAssembly(object sender, ResolveEventArgs args) => LoadAssembly(args.Name);

    /// <summary>
    /// Event zum Auflösen einer Resource</summary>
    private static Assembly OnResolveResource(object sender, ResolveEventArgs args) => null;

    /// <summary>
    /// Methode zum automatischen Laden einer Assembly aus den bekannten Suchpfaden.
    /// </summary>
    private Assembly LoadAssembly(string name)
    {
      string[] infos = name.Split(',');
      // The whole requested name is checked, not just the simple name.
      if (name.Contains(".resources"))
        return null;
      Assembly assembly = null;
      if (m_assemblies.ContainsKey(infos[0]))
        assembly = LoadFromName(infos);
      if (assembly == null)
        assembly = LoadFromPath(infos);
      return assembly;
    }
  }
}
