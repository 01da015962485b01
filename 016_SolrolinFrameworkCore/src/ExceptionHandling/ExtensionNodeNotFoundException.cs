/*
 * Signals that a requested extension-manager node path does not exist, and keeps that path for
 * ExtensionNodePath, including across serialization.
 */
using System;
using System.Globalization;
using System.Runtime.Serialization;
using System.Security.Permissions;

namespace Solrolin.Framework.Core.ExceptionHandling
{
  [Serializable]
  public class ExtensionNodeNotFoundException : FrameworkException
  {
    private string m_extensionNodePath;

    public ExtensionNodeNotFoundException()
    {
    }

    /// <summary>
    /// The path goes into the error text and is stored; reason and troubleshooting are fixed texts.
    /// </summary>
    public ExtensionNodeNotFoundException(string nodePath)
      : base(string.Format(CultureInfo.InvariantCulture, "The requested node {0} could not be found.", nodePath), "None of the loaded plug-ins created such a node in the extension manager.", "Check the spelling in plug-in configuration and the node request.\r\nMake sure the plug-in providing the path gets loaded.")
    {
      this.m_extensionNodePath = nodePath;
    }

    /// <summary>
    /// A null path shows as "???"; this constructor does not store the path, so ExtensionNodePath
    /// stays null and reason and troubleshooting become "N/A".
    /// </summary>
    public ExtensionNodeNotFoundException(string nodePath, Exception innerException)
      : base(string.Format(CultureInfo.InvariantCulture, "The requested node {0} could not be found.", nodePath ?? "???"), innerException)
    {
    }

    protected ExtensionNodeNotFoundException(SerializationInfo info, StreamingContext context)
      : base(info, context)
    {
      this.m_extensionNodePath = (string) info.GetValue("m_extensionNodePath", typeof (string));
    }

    [SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
      // The key must match the one read in the serialization constructor.
      info.AddValue("m_extensionNodePath", m_extensionNodePath);
      base.GetObjectData(info, context);
    }

    public string ExtensionNodePath => this.m_extensionNodePath;
  }
}
