/*
 * Describes a bad argument and keeps the parameter name in Parameter, including across
 * serialization. Constructors build the message from a parameter name, from the ParamName of an
 * ArgumentException, or from that of an ArgumentNullException.
 */
using System;
using System.Globalization;
using System.Runtime.Serialization;
using System.Security.Permissions;

namespace Solrolin.Framework.Core.ExceptionHandling
{
  /// <summary>
  /// Exceptions, die aufgrund von falsch übergebenen Parametern in Funktionsaufrufen entstehen sollten von diese Klasse abgeleitet sein.
  /// </summary>
  [Serializable]
  public class InvalidArgumentException : FrameworkException
  {
    /// <summary>
    /// Starts as an empty string, so the constructors that only take a message leave Parameter as
    /// "" rather than null.
    /// </summary>
    private string m_parameter = "";

    public InvalidArgumentException()
    {
    }

    public InvalidArgumentException(string message)
      : base(message)
    {
    }

    public InvalidArgumentException(string message, Exception innerException)
      : base(message, innerException)
    {
    }

    /// <summary>
    /// The constraint becomes the Reason text and the parameter name is written into the message.
    /// </summary>
    public InvalidArgumentException(string parameter, string constraint, string troubleshooting, Exception innerException)
      : base(string.Format(CultureInfo.InvariantCulture, "The parameter '{0}' has an invalid value", parameter), constraint, troubleshooting, innerException)
    {
      this.m_parameter = parameter;
    }

    public InvalidArgumentException(string parameter, string constraint, string troubleshooting)
      : base(string.Format(CultureInfo.InvariantCulture, "The parameter '{0}' has an invalid value", parameter), constraint, troubleshooting)
    {
      this.m_parameter = parameter;
    }

    /// <summary>
    /// A null exception shows as "???" in the message and leaves Parameter null; reason and
    /// troubleshooting stay "N/A".
    /// </summary>
    public InvalidArgumentException(ArgumentException exception)
      : base(string.Format(CultureInfo.InvariantCulture, "The parameter '{0}' has an invalid value", exception != null ? exception.ParamName : "???"))
    {
      this.m_parameter = exception?.ParamName;
    }

    /// <summary>
    /// Overload resolution picks this more specific constructor whenever the argument's static type
    /// is ArgumentNullException.
    /// </summary>
    public InvalidArgumentException(ArgumentNullException exception)
      : base(string.Format(CultureInfo.InvariantCulture, "The parameter '{0}' is null", exception != null ? exception.ParamName : "???"), "N/A", "The parameter must not be null")
    {
      this.m_parameter = exception?.ParamName;
    }

    protected InvalidArgumentException(SerializationInfo info, StreamingContext context)
      : base(info, context)
    {
      this.m_parameter = (string) info.GetValue("m_parameter", typeof (string));
    }

    [SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
      info.AddValue("m_parameter", m_parameter);
      base.GetObjectData(info, context);
    }

    public string Parameter => this.m_parameter;
  }
}
