/*
 * Exception for a failed requirement; each constructor passes its text to FrameworkException, so
 * reason and troubleshooting stay "N/A".
 */
using System;
using System.Runtime.Serialization;

namespace Solrolin.Framework.Core.ExceptionHandling
{
  [Serializable]
  public class RequirementException : FrameworkException
  {
    public RequirementException()
    {
    }

    public RequirementException(string path)
      : base(path)
    {
    }

    public RequirementException(string path, Exception innerException)
      : base(path, innerException)
    {
    }

    protected RequirementException(SerializationInfo info, StreamingContext context)
      : base(info, context)
    {
    }
  }
}
