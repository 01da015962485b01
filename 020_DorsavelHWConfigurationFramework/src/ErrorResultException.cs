using System;
using System.Runtime.Serialization;
using System.Security.Permissions;

namespace Dorsavel.HWConfiguration.Framework
{
   /// <summary>
   /// Exception for ErrorResult 
   /// </summary>
    [Serializable]
    public class ErrorResultException : ApplicationException
    {
        #region constructors

      private ErrorResult _result;
      /// <summary>
      /// The error result of this exception.
      /// </summary>
      public ErrorResult Result
      {
         get
         {
            return _result;
         }
      }

        /// <summary>
        /// Initializes a new instance of ErrorResultException with ErrorResult.OtherError.
        /// </summary>
        public ErrorResultException()
        {
           // The parameterless constructor defaults the result to OtherError.
           _result = ErrorResult.OtherError;
        }
        /// <summary>
        /// Initializes a new instance of ErrorResultException.
        /// </summary>
        /// <param name="errorMessage">Error message</param>
        public ErrorResultException(ErrorResult result, string errorMessage)
            : base(errorMessage)
        {
           _result = result;
        }

        /// <summary>
        /// Initializes a new instance of ErrorResultException.
        /// </summary>
        /// <param name="innerException">Inner exception</param>
        public ErrorResultException(ErrorResult result, String errorMessage, Exception innerException)
            : base(errorMessage, innerException)
        {
           _result = result;
        }

      /// <summary>
      /// Initializes a new instance of ErrorResultException.
      /// This ctor is deprecated because it would lead to a compile time error if ErrorResultException(ErrorResult, string) and ErrorResultException(int, string) would exist.
      /// </summary>
      /// <param name="errorMessage">Error message</param>
      [Obsolete("Use ErrorResultException(ErrorResult result, string errorMessage) instead")]
      public ErrorResultException(int result, String errorMessage)
        : base(errorMessage)
      {
        // The int is cast without any check, so a number that no ErrorResult member defines is
        // kept as it is.
        _result = (ErrorResult)result;
      }


      /// <summary>
      /// This is the deserialization ctor, which is necessary for .NET remoting
      /// </summary>
      /// <param name="info">serialization info</param>
      /// <param name="context">sreaming context</param>
      protected ErrorResultException(SerializationInfo info, StreamingContext context)
         : base(info, context)
      {
         // The serialized form stores the result as a 16-bit value under "result"; this read has
         // to stay in step with the write in GetObjectData.
         _result = (ErrorResult)info.GetInt16("result");
      }

      #endregion constructors

      /// <summary>
      /// Stores the error result for serialization.
      /// </summary>
      /// <param name="info">serialization info</param>
      /// <param name="context">streaming context</param>
      public override void GetObjectData(SerializationInfo info, StreamingContext context)
      {
         base.GetObjectData(info, context);
         // The result is narrowed to short, so an ErrorResult value outside the Int16 range would
         // not survive serialization unchanged.
         info.AddValue("result", (short)_result);
      }
    }
}
