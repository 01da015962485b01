/*
 * Signals that a node has no extension point. It has no fields of its own, so serialization is
 * left to FrameworkException. The node-based constructor takes its message from the node's
 * ExtensionPath.
 */
using System;
using System.Globalization;
using System.Runtime.Serialization;
using Solrolin.Framework.Core.Extensions;

namespace Solrolin.Framework.Core.ExceptionHandling
{
  [Serializable]
  public class ExtensionPointNotFoundException : FrameworkException
  {
    public ExtensionPointNotFoundException()
    {
    }

    public ExtensionPointNotFoundException(string extensionPoint)
      : base(extensionPoint)
    {
    }

    public ExtensionPointNotFoundException(string extensionPoint, Exception innerException)
      : base(extensionPoint, innerException)
    {
    }

    /// <summary>
    /// A null node shows as "???" in the message instead of causing a failure.
    /// </summary>
    public ExtensionPointNotFoundException(IExtensionManagerNode node)
      : base(string.Format(CultureInfo.InvariantCulture, "No extension point found in node: {0}", node != null ? node.ExtensionPath : "???"), "An extension point is required for the program to work properly", "Check if this is the right node path or \r\nmake sure the plug-in providing the node also provides an extension point for the node.\r\n")
    {
    }

    protected ExtensionPointNotFoundException(SerializationInfo info, StreamingContext context)
      : base(info, context)
    {
    }
  }
}
