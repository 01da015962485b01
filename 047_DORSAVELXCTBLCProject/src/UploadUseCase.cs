using System;

namespace DORSAVEL.XCT.BLC.Project
{
  /// <summary>
  /// Container for upload. Starts in constructor(true) and stops in Dispose((false));
  /// </summary>
  public class UploadUseCase : IDisposable
  {
    /// <summary>
    /// Gets a value indicating whether this <see cref="UploadUseCase"/> is active.
    /// </summary>
    /// <value><c>true</c> if active; otherwise, <c>false</c>.</value>
    public static bool Active { get; private set; }

    /// <summary>
    /// Initializes a new instance of the <see cref="UploadUseCase"/> class.
    /// </summary>
    public UploadUseCase()
    {
      Active = true;
    }

    /// <summary>
    /// Marks the use case as no longer active.
    /// </summary>
    public void Dispose()
    {
      Active = false;
    }
  }
}
