using System;
using System.Runtime.Serialization;
using System.Security.Permissions;

namespace Dorsavel.HWConfiguration.Framework
{
   /// <summary>
   /// Exception for errors in MDF Datamodel 
   /// </summary>
   [Serializable]
   public class ConfigException : ApplicationException
   {
      #region constructors

      /// <summary>
      /// Initializes a new instance of ConfigException.
      /// </summary>
      public ConfigException()
      { }
      /// <summary>
      /// Initializes a new instance of ConfigException.
      /// </summary>
      /// <param name="errorMessage">Error message</param>
      public ConfigException(string errorMessage)
         : base(errorMessage)
      {
      }

      /// <summary>
      /// Initializes a new instance of ConfigException.
      /// </summary>
      /// <param name="innerException">Inner exception</param>
      public ConfigException(Exception innerException)
         : base(string.Empty, innerException)
      {
      }

      /// <summary>
      /// Initializes a new instance of ConfigException.
      /// </summary>
      /// <param name="errorMessage">Error message</param>
      /// <param name="innerException">Inner exception</param>
      public ConfigException(string errorMessage, Exception innerException)
         : base(errorMessage, innerException)
      {
      }

      /// <summary>
      /// This is the deserialization ctor, which is necessary for .NET remoting
      /// </summary>
      /// <param name="info">serialization info</param>
      /// <param name="context">sreaming context</param>
      protected ConfigException(SerializationInfo info, StreamingContext context)
         :base(info, context)
      {
      }

      #endregion constructors

   }
}
