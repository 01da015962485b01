/*
 * Reports that an extension point type name is already bound to one type when another type is
 * registered under it. The three-argument constructor keeps the name and both types and writes
 * their full names into the reason text. The fields are written to and read back from the
 * serialization data under their field names.
 */
using System;
using System.Globalization;
using System.Runtime.Serialization;
using System.Security.Permissions;

namespace Solrolin.Framework.Core.ExceptionHandling
{
  [Serializable]
  public class ExtensionPointTypeAlreadyRegisteredException : FrameworkException
  {
    private string m_extensionPointType;
    private System.Type m_typeToRegister;
    private System.Type m_typeRegistered;

    public ExtensionPointTypeAlreadyRegisteredException()
    {
    }

    /// <summary>
    /// This constructor and the next only set the error text; the three fields stay null.
    /// </summary>
    public ExtensionPointTypeAlreadyRegisteredException(string message)
      : base(message)
    {
    }

    public ExtensionPointTypeAlreadyRegisteredException(string message, Exception innerException)
      : base(message, innerException)
    {
    }

    /// <summary>
    /// The first placeholder is the type already registered and the second the newcomer; a null
    /// type shows as "???".
    /// </summary>
    public ExtensionPointTypeAlreadyRegisteredException(string extensionPointType, System.Type typeToRegister, System.Type typeRegistered)
      : base(string.Format(CultureInfo.InvariantCulture, "The extension point type '{0}' is already registered.", extensionPointType), string.Format(CultureInfo.InvariantCulture, "The extension point is already registered by '{0}'.\r\nIt can not be registered twice by '{1}'.", new object[2]
      {
         typeRegistered !=  null ? typeRegistered.FullName : "???",
         typeToRegister !=  null ? typeToRegister.FullName : "???"
      }), "*) Fix double definitions of the typelibraries.\r\n*) Change the ExceptionPoint-Attribute of one the extension point types.")
    {
      m_extensionPointType = extensionPointType;
      m_typeToRegister = typeToRegister;
      m_typeRegistered = typeRegistered;
    }

    protected ExtensionPointTypeAlreadyRegisteredException(SerializationInfo info, StreamingContext context)
      : base(info, context)
    {
      m_extensionPointType = (string) info.GetValue("m_extensionPointType", typeof (string));
      m_typeToRegister = (System.Type) info.GetValue("m_typeToRegister", typeof (System.Type));
      m_typeRegistered = (System.Type) info.GetValue("m_typeRegistered", typeof (System.Type));
    }

    [SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
      info.AddValue("m_extensionPointType", m_extensionPointType);
      info.AddValue("m_typeToRegister", m_typeToRegister);
      info.AddValue("m_typeRegistered", m_typeRegistered);
      // The base values are written after this class's own, under separate keys.
      base.GetObjectData(info, context);
    }

    public string ExtensionPointType => m_extensionPointType;

    public System.Type TypeToRegister => m_typeToRegister;

    public System.Type TypeRegistered => m_typeRegistered;
  }
}
