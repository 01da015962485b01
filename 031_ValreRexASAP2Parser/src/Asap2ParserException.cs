using System;

namespace ValreRex.ASAP2.Parser
{
	/// <summary>
	/// ASAP2 parser exception class
	/// </summary>
	public class Asap2ParserException : ApplicationException
	{
		/// <summary>
		/// Error code variable
		/// </summary>
		ErrorCodes eErrorCode;
		/// <summary>
		/// Exception constructor
		/// </summary>
		public Asap2ParserException (ErrorCodes eErrorCode, string message) : base (message)
		{
			this.eErrorCode = eErrorCode;
		}

		/// <summary>
		/// Exception constructor
		/// </summary>
		public Asap2ParserException (ErrorCodes eErrorCode) : base ()
		{
			this.eErrorCode = eErrorCode;
		}

		/// <summary>
		/// Every message read through this exception carries the error code.
		/// </summary>
		public override string Message{
			get{
				// Appends the code's enum name, or its number when no member matches, after a
				// single space.
				string s = base.Message + " " + eErrorCode.ToString ();
				return s;
			}
		}
	}
}
