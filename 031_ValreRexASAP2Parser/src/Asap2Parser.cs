/*
 * Holds the native parser state as raw pointers, together with option flags set before parsing.
 * Native error and progress reports reach callers through OnError and OnProgress, and these return
 * false when no handler is attached. Both Dispose and Destruct release the native resources
 * through ReleaseNativeResources.
 */
using System;
using System.Reflection;

namespace ValreRex.ASAP2.Parser
{
    public partial class Asap2Parser : IDisposable
    {
        /// <summary>
        /// V16xx is an alias of V1_61, so both have the value 4; Default is 0.
        /// </summary>
        public enum SchemeVersion
        {
            Default,
            V1_4,
            V1_5,
            V1_6,
            V1_61,
            V1_7,
            V1_71,
            V16xx = V1_61
        }

        private unsafe MemoryManager* memoryManager;
        private unsafe ParserStateA* parserStateA;
        private unsafe ParserStateB* parserStateB;
        private unsafe NativeSymbolTable* symbolTable;
        private unsafe NativeCommentTable* commentTable;
        private unsafe LicenseState* licenseState;
        private bool doNotUseStandardDefaultA2MLs;
        private bool keepOptionalElements;
        private bool optionFlag2;

        public event ErrorDelegate OnError;
        /// <summary>
        /// With no subscriber this returns false; with several subscribers, only the last handler's
        /// return value is passed back.
        /// </summary>
        bool OnErrorInternal(string sPathName, uint dwLineNumber, uint dwColumn, MessageSeverity eSeverity,
            uint dwErrorNumber, string sErrorText)
        {
            return OnError != null && OnError(sPathName, dwLineNumber, dwColumn, eSeverity, dwErrorNumber, sErrorText);
        }

        public event ProgressDelegate OnProgress;
        bool OnProgressInternal(string sPathName, uint dwLineNumber)
        {
            return OnProgress != null && OnProgress(sPathName, dwLineNumber);
        }

        public void DoNotUseStandardDefaultA2MLs()
        {
            // One-way switch: nothing in this class sets the flag back to false.
            doNotUseStandardDefaultA2MLs = true;
        }

        public unsafe bool IsLicensed(bool bWriter)
        {
            return NativeParser.IsLicensed(licenseState, bWriter);
        }

        public string GetVersion()
        {
            // Reports the version of the assembly that contains this wrapper.
            return Assembly.GetExecutingAssembly().GetName().Version.ToString();
        }

        private void Destruct()
        {
            ReleaseNativeResources();
        }

        /// <summary>
        /// The disposing flag is ignored, so explicit disposal and the Destruct path both release
        /// the same native resources.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            ReleaseNativeResources();
        }

        public void Dispose()
        {
            Dispose(true);
            // Because the native resources are already released, finalization is suppressed so the
            // release path does not run again through a finalizer.
            GC.SuppressFinalize(this);
        }
    }
}
