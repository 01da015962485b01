using System.Runtime.InteropServices;

namespace Solrolin.Framework.Core.Commands
{
  /// <summary>
  /// This is a commonly used command class within the framework.
  /// It takes no incoming parameter.
  /// </summary>
  /// <typeparam name="T">commonly used type in command class</typeparam>
  [Guid("062D1B45-D9EE-4982-BF3E-5CFE59121F20")]
  public interface ICommand<T>
  {
    /// <summary>
    /// Runs the command and returns its result.
    /// </summary>
    T Run();
  }
}
