/*
 * Reports that an extension already has an extension point when a second class factory tries to
 * register one. The three-argument constructor keeps the extension name and both factories and
 * builds a reason naming each factory's type and assembly location. All three fields are written
 * to and read back from the serialization data.
 */
using System;
using System.Globalization;
using System.Runtime.Serialization;
using System.Security.Permissions;
using Solrolin.Framework.Core.Extensions;

namespace Solrolin.Framework.Core.ExceptionHandling
{
  [Serializable]
  public class ExtensionPointAlreadyRegisteredException : FrameworkException
  {
    private string m_extension;
    private IClassFactory m_classFactoryToRegister;
    private IClassFactory m_classFactoryRegistered;

    public ExtensionPointAlreadyRegisteredException()
    {
    }

    /// <summary>
    /// This constructor and the one taking an inner exception only set the error text; the three
    /// fields stay null.
    /// </summary>
    public ExtensionPointAlreadyRegisteredException(string extension)
      : base(extension)
    {
    }

    public ExtensionPointAlreadyRegisteredException(string extension, Exception innerException)
      : base(extension, innerException)
    {
    }

    /// <summary>
    /// Placeholders 0 and 1 describe the factory already registered and 2 and 3 the one being
    /// added; a null factory shows "???" in both of its slots.
    /// </summary>
    public ExtensionPointAlreadyRegisteredException(string extension, IClassFactory classFactoryToRegister, IClassFactory classFactoryRegistered)
      : base(string.Format(CultureInfo.InvariantCulture, "The extension '{0}' has already an extension point.", extension), string.Format(CultureInfo.InvariantCulture, "The extension point is already registered by '{0}' - '{1}'.\r\nIt can not be registered twice by '{2}' - '{3}'.", new object[4]
      {
         classFactoryRegistered != null ? classFactoryRegistered.GetType().ToString() : "???",
         classFactoryRegistered != null ? classFactoryRegistered.GetType().Assembly.Location : "???",
         classFactoryToRegister != null ? classFactoryToRegister.GetType().ToString() : "???",
         classFactoryToRegister != null ? classFactoryToRegister.GetType().Assembly.Location : "???"
      }), "Fix the double definitions at the plugin configuration.")
    {
      m_extension = extension;
      m_classFactoryToRegister = classFactoryToRegister;
      m_classFactoryRegistered = classFactoryRegistered;
    }

    protected ExtensionPointAlreadyRegisteredException(SerializationInfo info, StreamingContext context)
      : base(info, context)
    {
      m_extension = (string) info.GetValue("m_extension", typeof (string));
      m_classFactoryToRegister = (IClassFactory) info.GetValue("m_classFactoryToRegister", typeof (IClassFactory));
      m_classFactoryRegistered = (IClassFactory) info.GetValue("m_classFactoryRegistered", typeof (IClassFactory));
    }

    [SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
      info.AddValue("m_extension", m_extension);
      // The factory objects themselves are written, so a formatter must be able to serialize their
      // types.
      info.AddValue("m_classFactoryToRegister", m_classFactoryToRegister);
      info.AddValue("m_classFactoryRegistered", m_classFactoryRegistered);
      // The base values are written after this class's own, under separate keys.
      base.GetObjectData(info, context);
    }

    public string Extension => m_extension;

    public IClassFactory ClassFactoryToRegister => m_classFactoryToRegister;

    public IClassFactory ClassFactoryRegistered => m_classFactoryRegistered;
  }
}
