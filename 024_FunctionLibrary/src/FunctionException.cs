/*
 * Message-only exception that FunctionErrorManager creates for function and validation errors.
 */
using System;

namespace FunctionLibrary
{
    public class FunctionException : ApplicationException
    {
        public FunctionException(string message)
            : base(message)
        {
        }
    }
}
