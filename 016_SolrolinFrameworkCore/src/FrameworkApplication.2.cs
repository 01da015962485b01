namespace Solrolin.Framework.Core
{
  /// <summary>
  /// Delegate for handling state progess cahnged
  /// </summary>
  public delegate void ApplicationStateProgressChangedEventHandler(int steps, int position);
  
  /// <summary>
  /// Delegate for handling state progress callback
  /// </summary>
  public delegate void ApplicationStateSetProgressCallback(int step, int position);

  /// <summary>
  /// Delegate for handling application down
  /// </summary>
  public delegate void ApplicationDownEventHandler();

  /// <summary>
  /// Delegate for handling application shutdown
  /// </summary>
  public delegate void ApplicationShutdownEventHandler();

  /// <summary>
  /// Delegate for handling application shutdown request
  /// </summary>
  public delegate void ApplicationShutdownRequestEventHandler(IFrameworkApplicationShutdownRequestContext context);

  /// <summary>
  /// Delegate for handling application state changed
  /// </summary>
  /// <param name="currentState">Represents the current application state.</param>
  public delegate void ApplicationStateChangedEventHandler(FrameworkApplication.State currentState);

  /// <summary>
  /// Shall exit the program on error or shall it proceed running?
  /// </summary>
  public enum ErrorPolicy
  {
    /// <summary>
    /// Continue after an error instead of throwing.
    /// </summary>
    OnErrorResume,
    /// <summary>
    /// Throw as soon as an error occurs.
    /// </summary>
    OnErrorThrow,
  }

  /// <summary>
  /// Enumerates all framework directory
  /// </summary>
  public enum FrameworkDirectory
  {
    /// <summary>
    /// Base for resolving relative resolver search paths.
    /// </summary>
    ApplicationRootDirectory,
    UserDirectory,
    DataDirectory,
    TempDirectory,
    UserRelatedStorageArea,
    ApplicationRelatedStorageArea,
    SessionLoggingFolder,
    ApplicationLoggingFolder,
    PersonalFolder,
    XmlSchemaDirectory,
  }
}
