using System;
using System.Diagnostics;

namespace DORSAVEL.XCT
{
    /// <summary>
    /// Represents the exception thrown by XCT-Automation-PythonAPIException
    /// </summary>
    public class XCTAutomationAPIException : ApplicationException
    {
        // private instance variables
        private string _apiCall;
        private string _message;
        
        /// <summary>
        /// Constructor
        /// </summary>
        public XCTAutomationAPIException(string message)
        {
            // Frame 0 is this constructor, so frame 1 is the method that created the exception.
            _apiCall = new StackTrace().GetFrame(1).GetMethod().Name;
            // Keeps the text after the last dot, so "IApi.Connect" becomes "Connect"; names
            // without a dot stay whole.
            _apiCall = _apiCall.Substring(_apiCall.LastIndexOf('.') + 1);
            _message = message;
        }

        /// <summary>
        /// API function name
        /// </summary>
        public string ApiFunction
        {
            get
            {
                return _apiCall;
            }
        }

        /// <summary>
        /// The exception Message
        /// </summary>
        public override string Message
        {
            get
            {
                // The base class never receives the message, so only this override returns it.
                return _message;
            }
        }
    }
}
