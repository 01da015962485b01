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

    /// <summary>Names the callers use for throwing on an error.</summary>
    Throw = OnErrorThrow,
    ThrowException = OnErrorThrow,
    THROW_EXCEPTION = OnErrorThrow,

    /// <summary>Names the callers use for carrying on after an error (the error is logged).</summary>
    ShowError = OnErrorResume,
    Ignore = OnErrorResume,
    Return = OnErrorResume,
    MessageIfFail = OnErrorResume,
    ContinueWithWarning = OnErrorResume,
    Log = OnErrorResume,
    LogAndContinue = OnErrorResume,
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

    /// <summary>Folder of the application's start files (plug-in descriptions, Template).</summary>
    Start,
    Base,
    Root,
    /// <summary>Per-user application folder (settings files, window layout).</summary>
    Home,
    UserApplication,
    UserSettings,
    ApplicationData,
    /// <summary>Folders the application may set to its own places.</summary>
    TemporaryFiles,
    ApplicationTemp,
    LogFiles,
    ApplicationLog,
    FrameworkLog,
    UserDocuments,
  }
}
