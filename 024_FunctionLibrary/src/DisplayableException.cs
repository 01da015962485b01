/*
 * Application exception that carries only a message, with no extra data.
 */
using System;

namespace FunctionLibrary
{
    public class DisplayableException : ApplicationException
    {
        public DisplayableException(string message)
            : base(message)
        {
        }
    }
}
