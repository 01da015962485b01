/*
 * Signals an extension-manager node name that contains the manager's path delimiter.
 */
using System;
using System.Globalization;
using System.Runtime.Serialization;

namespace Solrolin.Framework.Core.ExceptionHandling
{
  [Serializable]
  public class InvalidExtensionPathException : FrameworkException
  {
    public InvalidExtensionPathException()
    {
    }

    /// <summary>
    /// Reads the delimiter from FrameworkApplication.Instance's extension manager twice, so this
    /// constructor needs that instance and its manager to exist.
    /// </summary>
    public InvalidExtensionPathException(string path)
      : base(string.Format(CultureInfo.InvariantCulture, "\"{0}\" not allowed in extension manager node name: {1}", FrameworkApplication.Instance.GetExtensionManager().Delimiter, path), "Tree traversion may fail with such invalid node names.", string.Format(CultureInfo.InvariantCulture, "Choose a node name not containing \"{0}\"", FrameworkApplication.Instance.GetExtensionManager().Delimiter))
    {
    }

    /// <summary>
    /// The path itself becomes the error text.
    /// </summary>
    public InvalidExtensionPathException(string path, Exception innerException)
      : base(path, innerException)
    {
    }

    protected InvalidExtensionPathException(SerializationInfo info, StreamingContext context)
      : base(info, context)
    {
    }
  }
}
