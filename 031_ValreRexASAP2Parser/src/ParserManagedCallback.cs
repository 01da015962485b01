/*
 * Passes error and progress calls through to their internal events; each call returns false when
 * no handler is attached, and otherwise returns the last handler's result.
 */
using System;
using System.Runtime.Remoting.Messaging;

namespace ValreRex.ASAP2.Parser
{
    public class ParserManagedCallback
    {
        public event ErrorDelegate OnErrorInternal;
        public bool Error(string sPathName, uint dwLineNumber, uint dwColumn, MessageSeverity eSeverity, uint dwErrorNumber,
            string sErrorText)
        {
            return OnErrorInternal != null && OnErrorInternal(sPathName, dwLineNumber, dwColumn, eSeverity,
                dwErrorNumber, sErrorText);
        }

        public event ProgressDelegate OnProgressInternal;
        public bool Progress(string sPathName, uint dwLineNumber)
        {
            return OnProgressInternal != null && OnProgressInternal(sPathName, dwLineNumber);
        }
    }
}
