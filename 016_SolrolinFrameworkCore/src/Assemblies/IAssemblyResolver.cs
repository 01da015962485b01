using System.Runtime.InteropServices;

namespace Solrolin.Framework.Core.Assemblies
{
  /// <summary>
  /// This class is used as an interface to the class
  /// AssemblyResolver and is merely used within the framework.
  /// </summary>
  [Guid("D4A2F286-A42E-4d55-9CDE-C72FDCFC201F")]
  public interface IAssemblyResolver
  {
    /// <summary>
    /// With Recursive, every subfolder below the path is also searched.
    /// </summary>
    void AddPath(string path, PathResolvingPolicy resolvingPolicy);
  }

  /// <summary>
  /// Defines whether subdirectories of a search path are added as well.
  /// </summary>
  public enum PathResolvingPolicy
  {
    /// <summary>Single level</summary>
    Flat,

    /// <summary>Multi level</summary>
    Recursive,

    /// <summary>Names the callers use.</summary>
    Search = Flat,
    DoNotInludeSubFolders = Flat,
    SearchSubdirsTooIfNotExists = Recursive,
    IncludeSubFolders = Recursive,
  }
}
