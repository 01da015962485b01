/*
 * Signals that a type name was never registered for an extension point. The one-argument
 * constructor supplies reason and troubleshooting texts that point to RegisterTypeLibrary and the
 * plug-in configuration; the constructor taking an inner exception keeps the same message but
 * leaves both texts as "N/A".
 */
using System;
using System.Globalization;
using System.Runtime.Serialization;

namespace Solrolin.Framework.Core.ExceptionHandling
{
  /// <summary>
  /// Die Exception wird geworfen, wenn ein Extensionpoint-Typ nicht gefunden werden konnte, 
  /// der zum Erstellen einer Extensionpoint-Instanz aus dem ExtensionManager benötigt wird.
  /// </summary>
  [Serializable]
  public class ExtensionPointTypeNotFoundException : FrameworkException
  {
    public ExtensionPointTypeNotFoundException()
    {
    }

    public ExtensionPointTypeNotFoundException(string typeName)
      : base(string.Format(CultureInfo.InvariantCulture, "{0} not registered.", typeName), "No assembly registered before with a call to RegisterTypeLibrary ( ) contained an extension point of this type.", "Check the spelling in the plug-in configuration. The listed extension point may has the wrong key/name.\r\nMake sure the typelibrary holding an extension point of this type is listed in a plug-in configuration so it can be registered.")
    {
    }

    public ExtensionPointTypeNotFoundException(string typeName, Exception innerException)
      : base(string.Format(CultureInfo.InvariantCulture, "{0} not registered.", typeName), innerException)
    {
    }

    protected ExtensionPointTypeNotFoundException(SerializationInfo info, StreamingContext context)
      : base(info, context)
    {
    }
  }
}
