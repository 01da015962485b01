using System;
using System.Globalization;
using System.Security.Permissions;

namespace Solrolin.Framework.Core.ExceptionHandling
{
  /// <summary>
  /// Exceptions im Anwendungsframework sollten von dieser Klasse abgeleitet sein.
  /// </summary>
  [Serializable]
  public class FrameworkException : Exception
  {
    /// <summary>
    /// Reason and troubleshooting are kept apart from the base message and are only joined in
    /// Message.
    /// </summary>
    private string m_reason;
    private string m_troubleshooting;

    /// <summary>
    /// Creates a new FrameworkException with no error.
    /// </summary>
    public FrameworkException()
      : this("N/A", "N/A", "N/A")
    {
    }

    /// <summary>
    /// Creates a new FrameworkException with an error.
    /// </summary>
    /// <param name="error">Describes the error that has occured.</param>
    public FrameworkException(string error)
      : this(error, "N/A", "N/A")
    {
    }

    /// <summary>Creates a new FrameworkException.</summary>
    /// <param name="error">Describes the error that has occured.</param>
    /// <param name="innerException">The exception that caused this exception (outstanding exception).</param>
    public FrameworkException(string error, Exception innerException)
      : this(error, "N/A", "N/A", innerException)
    {
    }

    /// <summary>
    /// Creates a new FrameworkException including a reason and a troubleshoot.
    /// </summary>
    /// <param name="error">Describes the error that has occured.</param>
    /// <param name="reason">Describes why this error might have occured.</param>
    /// <param name="troubleshooting">Describes how this error could be fixed.</param>
    public FrameworkException(string error, string reason, string troubleshooting)
      : base(error)
    {
      // Null is stored as given; Message then shows an empty section for it.
      this.m_reason = reason;
      this.m_troubleshooting = troubleshooting;
    }

    /// <summary>
    /// Creates a new FrameworkException including a reason and a troubleshoot.
    /// </summary>
    /// <param name="error">Describes the error that has occured.</param>
    /// <param name="reason">Describes why this error might have occured.</param>
    /// <param name="troubleshooting">Describes how this error could be fixed.</param>
    /// <param name="innerException">The exception that caused this exception (outstanding exception).</param>
    public FrameworkException(string error, string reason, string troubleshooting, Exception innerException)
      : base(error, innerException)
    {
      this.m_reason = reason;
      this.m_troubleshooting = troubleshooting;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="T:Solrolin.Framework.Core.ExceptionHandling.FrameworkException" /> class.
    /// </summary>
    /// <param name="info">The <see cref="T:System.Runtime.Serialization.SerializationInfo" /> that holds the serialized object data about the exception being thrown.</param>
    /// <param name="context">The <see cref="T:System.Runtime.Serialization.StreamingContext" /> that contains contextual information about the source or destination.</param>
    protected FrameworkException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
      : base(info, context)
    {
      // Both keys are always written by GetObjectData, so a stream from this class always holds
      // them.
      this.m_reason = (string) info.GetValue("m_reason", typeof (string));
      this.m_troubleshooting = (string) info.GetValue("m_troubleshooting", typeof (string));
    }

    /// <summary>
    /// Sets the <see cref="T:System.Runtime.Serialization.SerializationInfo" /> with information about the exception.
    /// </summary>
    /// <param name="info">The <see cref="T:System.Runtime.Serialization.SerializationInfo" /> that holds the serialized object data about the exception being thrown.</param>
    /// <param name="context">The <see cref="T:System.Runtime.Serialization.StreamingContext" /> that contains contextual information about the source or destination.</param>
    [SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
    public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
    {
      // Writes the two extra fields, then lets Exception add its own data; derived classes follow
      // the same order.
      info.AddValue("m_reason", m_reason);
      info.AddValue("m_troubleshooting", m_troubleshooting);
      base.GetObjectData(info, context);
    }

    /// <summary>
    /// Gets an explanator for the reason of this exception.
    /// </summary>
    public string Reason => this.m_reason;

    /// <summary>
    /// Gets an explanator for the troubleshooting of this exception.
    /// </summary>
    public string Troubleshooting => this.m_troubleshooting;

    /// <summary>
    /// Message is overridden, so any text passed as "error" appears only in the Error section; for
    /// example, error "X" with the default constructors yields "Error: X", then "Reason:" and
    /// "Troubleshooting:" sections that each read "N/A".
    /// </summary>
    public override string Message => string.Format(CultureInfo.InvariantCulture, "Error: {0}\r\n\r\nReason:\r\n{1}\r\n\r\nTroubleshooting:\r\n{2}", base.Message, m_reason, m_troubleshooting);
  }
}
