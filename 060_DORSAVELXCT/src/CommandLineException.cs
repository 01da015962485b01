/*
 * Exception for command-line errors whose message is built with String.Format from a format string
 * and its arguments.
 */
using System;

namespace DORSAVEL.XCT
{
    public class CommandLineException : System.ApplicationException
    {
        public CommandLineException(string message, params object[] args) : 
            base(String.Format(message, args))
        {
        }
    }
}
