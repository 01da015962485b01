using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Reflection;

using Cfw.Logging;

namespace Dorsavel.Chap.CodingFramework.LogClient
{
    /// <summary>
    /// All state is static, so every caller in the process shares one logger instance and one
    /// initialized flag.
    /// </summary>
    public class CFWLog
    {
        // Define an enumeration that contains our log categories. This maps directly to the CHAP log
        //  category bit mask values.
        public enum ELogCategory : int
        {
            /// <summary>
            /// The category is cast to a byte for both CheckFilters and WriteEntry, so the values
            /// must stay within 0 to 255 and keep this numbering.
            /// </summary>
            Exception   = 0,   
            /// <summary>
            /// Exception, Error, Warning and Info are the severity categories; the later members
            /// are trace levels.
            /// </summary>
            Error       = 1,   
            Warning     = 2,   
            /// <summary>
            /// Write passes each entry to CheckFilters and skips it when the result is zero.
            /// </summary>
            Info        = 3,   
            /// <summary>
            /// WriteEntry receives the process name, the COM process ID, the method and class text,
            /// the fixed value 0 and the category.
            /// </summary>
            TraceModule = 4,   
            /// <summary>
            /// The process name is taken from the calling assembly's name rather than from the
            /// running executable.
            /// </summary>
            TraceClass  = 5,   
            /// <summary>
            /// The method text is built as the method, then " in ", then its declaring type.
            /// </summary>
            TraceFunction = 6, 
            /// <summary>
            /// The trace levels grow finer from module to loop; the filter decides which of them
            /// are written.
            /// </summary>
            TraceLoop = 7      
        }
        // Check and see of the logger has been initialized
        private static bool     c_bInitialized = false;

        //***************************************************************************************************
        //    PRIVATE VARIABLES
        //***************************************************************************************************

        // The CHAP Logger
        private static ILogger c_logger;

        //***************************************************************************************************
        //    I M P O R T S
        //***************************************************************************************************
		
        // Pinvoke function to get the current process ID
        [DllImport("ole32.dll")]
        static extern uint CoGetCurrentProcess();
        
        //***************************************************************************************************
        //    P U B L I C   P R O C E D U R E S
        //***************************************************************************************************

        //***************************************************************************************************
        // Initialize()
        //***************************************************************************************************
        /// <summary>
        /// Try and create an instance of the CHAP logger if we need to; if not, tell the logger itself 
        /// to initialize. Under your client application, you should call this during startup to create
        /// the logger; if the logger is present on the client computer, this routine will cause it to
        /// load and initialize.
        /// </summary>
        public static void Initialize()
        {
            // Try and create the logger if we need to
            if (c_logger == null)
            {
                // Only COMException is handled; any other exception from creating the logger
                // passes through without the trace message.
                try
                {
                    // The flag is set only once construction succeeds; if construction throws,
                    // Write keeps trying Initialize on each entry.
                    c_logger = new CLoggerClass();

                    // Set the initialized flag to true so that the Write() call does not try and initialize
                    //  the logger
                    c_bInitialized = true;
                }
                catch (COMException e)
                {
                    // The Trace output records why creation failed even when the caller swallows
                    // the rethrown exception, as Write does.
                    System.Diagnostics.Trace.WriteLine(
                        String.Format("The CHAP log client failed to create the CHAP logger. The logger " +
                        "will be unusable. The error message was \"{0}\"; the HRESULT was 0x{1:x8}", 
                        e.Message, 
                        e.ErrorCode));

                    // Rethrows so a direct caller of Initialize sees the failure; c_logger stays
                    // null and c_bInitialized stays false, so the next call tries to create the
                    // logger again.
                    throw;
                }
            }

            // Try and initialize the logger
            try
            {
                // Reached both after a fresh create and when the logger already exists, so calling
                // Initialize again re-initializes the same instance instead of creating a second
                // one.
                c_logger.Initialize();
            }
            catch (COMException e)
            {
                // Unlike the creation message, this one records only the HRESULT and not the
                // exception text.
                System.Diagnostics.Trace.WriteLine(
                    String.Format("The CHAP log client failed to initialize the CHAP logger (the " +
                    "HRESULT was 0x{0:x8}). The logger will be unusable.",
                    e.ErrorCode));

                // The flag was already set to true during creation, so after this failure Write
                // does not retry initialization and goes straight to the logger.
                throw;
            }

        }
 
        //***************************************************************************************************
        // Uninitialize()
        //***************************************************************************************************
        /// <summary>
        ///  Under your client application, you should call this on client exit. 
        ///  This will shut down the logger and allow it to be unloaded (if needed).
        /// </summary>
        public static void Uninitialize()
        {
            // Only try and uninitialize the logger if it's been created; indeed is the create attempt
            //  failed, the routine will allow the exception to fall through here and NOT call the 
            //  Uninitalize routine.
            if (c_logger != null)
                c_logger.Uninitialize();

            // Clear the initialized flag to indicate that the logger will no longer be available
            c_bInitialized = false;

        }
 
        /// <summary>
        /// Write a log entry to the CHAP log.
        /// </summary>
        /// <param name="category">The category of the log entry</param>
        /// <param name="strMessage">The message to step into the log using a format string 
        /// (as per a .NET string.Format() string), which is then followed by any arguments needed
        /// for the format string.</param>
        public static void Write(
            ELogCategory category,
            string strMessage,
            params object [] argumentList)
        {
            // Get the current frame
            StackTrace st = new StackTrace (true);

            // Get the currently executing method
            MethodBase callingMethod = st.GetFrame (1).GetMethod();

            // Get the currently executing assembly
            Assembly   callingAssembly = Assembly.GetCallingAssembly();

            // Call the log entry routine to record the entry
            Write(callingMethod, callingAssembly, category,
                string.Format (strMessage, argumentList));
        }

        /// <summary>
        /// Write a log entry to the CHAP log.
        /// </summary>
        /// <param name="callingMethod">The method that is the source of the log entry</param>
        /// <param name="callingAssembly">The assembly that contains the method that is the source of the log entry</param>
        /// <param name="category">The category of the log entry</param>
        /// <param name="strMessage">The message to step into the log using a format string 
        /// (as per a .NET string.Format() string), which is then followed by any arguments needed
        /// for the format string.</param>
        public static void Write(
            MethodBase   callingMethod,
            Assembly     callingAssembly,
            ELogCategory category,
            string       strMessage,
            params object [] argumentList)
        {
            // Step into the message and then call the final Write with the expanded message into the log
            Write(callingMethod, callingAssembly, category,
                string.Format (strMessage, argumentList));
        }
        
        /// <summary>
        /// Write a log entry to the CHAP log.
        /// </summary>
        /// <param name="callingMethod">The method that is the source of the log entry</param>
        /// <param name="callingAssembly">The assembly that contains the method that is the source of the log entry</param>
        /// <param name="category">The category of the log entry</param>
        /// <param name="strMessage">The message to step into the log</param>
        public static void Write(
            MethodBase   callingMethod,
            Assembly     callingAssembly,
            ELogCategory category,
            string       strMessage)
        {
            // Check and see if we are initialized before continuing
            if (!c_bInitialized)
            {
                // Try and ask the logger to initialize
                try
                {
                    // Runs only while the flag is false, so a failed Initialize is retried on
                    // every later Write; a COMException from it is traced and the entry dropped,
                    // so a missing logger never reaches the caller.
                    Initialize();
                }
                catch (COMException)
                {
                    // Eat up the exception 
                    System.Diagnostics.Trace.WriteLine("An attempt was made to use the CHAP logger when it " + 
                        "had failed to initialize.");

                    // Leave without throwing an exception
                    return;
                }
            }

            // Try and write out the log entry
            try
            {
                // Get the name of the process associated with the executing assembly
                string strProcess = callingAssembly.GetName().Name;

                // Check and see if we want to log this entry
                if (c_logger.CheckFilters((byte) category, strProcess) == 0)
                {
                    // Not the entry
                    return;
                }

                // Step into the process ID
                uint lProcessId = CoGetCurrentProcess();

                // Step into the string that contains the class and method
                string strClassMethod = callingMethod + " in " + callingMethod.DeclaringType;

                // Log the entry
                c_logger.WriteEntry(strProcess, lProcessId, strClassMethod, 0, (byte) category,
                    strMessage);

            }
            catch (COMException)
            {
                // Eat up the exception 
            }
        }

    }
}
