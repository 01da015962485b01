using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.Remoting;
using System.Security;
using System.Text;
using System.Globalization;
using System.Security.Authentication;
using System.Security.Cryptography;
using System.Security.Authentication.ExtendedProtection;
using System.Security.Principal;
using System.Security.Cryptography.X509Certificates;
using System.Net.Security;
using System.Collections.Specialized;

namespace Dorsavel.Base.Shared
{
   /// <summary>
   /// Implements interface ILoggerPublisher as follows.
   /// </summary>
   public class CfwLoggerPublisher : ILoggerPublisher
   {
      private object _cfwLogger = null;
      private MethodInfo _checkFiltersMethod = null;
      private MethodInfo _writeEntryMethod = null;

      private string _name;
      private readonly string TEXT_SEPARATOR = "*********************************************";
      private readonly string NEWLINE = Environment.NewLine;
      private LogCategory _logCategoryFilter = LogCategory.TraceLoop;

      //implement the constructor
      public CfwLoggerPublisher()
      {
         Name = this.GetType().ToString();
         LogCategoryFilter = LogCategory.TraceLoop;
      }

      #region ILoggerPublisher Members

      //implement the LogCategoryFilter property
      public LogCategory LogCategoryFilter
      {
         get { return _logCategoryFilter; }
         set { _logCategoryFilter = value; }
      }

      //implement the Name property
      public string Name 
      {
         get { return _name; }
         set { _name = value; }
      }

      //implement the InitializePublisher() method
      public bool InitializePublisher()
      {
         return InitializeCfwLogger();
      }

      /// <summary>
      /// A process-wide switch: when false, both Publish overloads and WriteEntry return before any
      /// argument checks or output.
      /// </summary>
      public static bool LoggingAllowed
      {
         get;
         set;
      } = true;


      //implement the Publish() method with an exception
      public void Publish(LogCategory category, Exception exception,
         string message, string application, string module,
         string methodName, NameValueCollection additionalInfo)
         {
            if (!LoggingAllowed)
            {
               return;
            }
            //NOTE: kind of arbitrary on which of these checks are executed first
            if (exception == null)
            {
               throw new ArgumentNullException("exception");
            }
            else if (message == null)
            {
               throw new ArgumentNullException("message");
            }
            else if (application == null)
            {
               throw new ArgumentNullException("application");
            }
            else if (module == null)
            {
               throw new ArgumentNullException("module");
            }
            else if (methodName == null)
            {
               throw new ArgumentNullException("methodName");
            }

            //don't write if _cfwLogger is null
            if (_cfwLogger == null)
            {
               return;
            }

            //don't write if the category is outside the filter requirements
            if (category > LogCategoryFilter)
            {
               return;
            }

            //create a new StringBuilder object
            StringBuilder sb = new StringBuilder();

            //append the supplied message to the string builder
            if (message != null && message.Length > 0)
            {
               sb.AppendFormat("{0}{1}", message, NEWLINE);
            }

            //append the message of the exception to the string builder
            if (exception != null)
            {
               sb.AppendFormat("{0}{1}", exception.Message, NEWLINE);
            }

            //iterate through the supplied additional information,
            //appending it to the string builder
            if (additionalInfo != null)
            {
               sb.AppendFormat("{0}Additional Information: {0}{1}", NEWLINE, TEXT_SEPARATOR);

               foreach (string key in additionalInfo)
               {
                  sb.AppendFormat("{0}{1}: {2}", NEWLINE, key, additionalInfo.Get(key));
               }
            }

            //append exception object information to the string builder,
            //for each exception in a potential chain of exceptions
            if (exception == null)
            {
               sb.AppendFormat("{0}{0}No Exception object has been provided.{0}",
                  NEWLINE);
            }
            else
            {
               // Each exception in the InnerException chain gets a numbered block, starting at 1
               // for the outermost.
               System.Exception currentException = exception;
               int exceptionCount = 1;
               do
               {
                  sb.AppendFormat(CultureInfo.InvariantCulture,
                     "{0}{0}Exception No. {1}{0}{2}",
                     NEWLINE, exceptionCount.ToString(CultureInfo.InvariantCulture),
                     TEXT_SEPARATOR);

                  sb.AppendFormat(CultureInfo.InvariantCulture,
                     "{0}Type: {1}",
                     NEWLINE, currentException.GetType().FullName);

                  //cycle through all properties of the current exception
                  foreach (PropertyInfo pi in currentException.GetType().GetProperties())
                  {
                     //append all properties except for StackTrace, InnerException and Data
                     if (pi.Name != "InnerException" && pi.Name != "StackTrace"
                        && pi.Name != "Data" && pi.GetValue(currentException, null) != null)
                     {
                        // The AdditionalInformation property is assumed to be a
                        // NameValueCollection; any other type throws an InvalidCastException here.
                        if (pi.Name == "AdditionalInformation")
                        {
                           if (pi.GetValue(currentException, null) != null)
                           {
                              NameValueCollection nvc =
                                 (NameValueCollection)
                                 pi.GetValue(currentException, null);
                              if (nvc.Count > 0)
                              {
                                 sb.AppendFormat(CultureInfo.InvariantCulture,
                                    "{0}AdditionalInformation:", NEWLINE);
                                 for (int i = 0; i < nvc.Count; i++)
                                 {
                                    sb.AppendFormat(CultureInfo.InvariantCulture,
                                       "{0}{1}: {2}", NEWLINE, nvc.GetKey(i), nvc[i]);
                                 }
                              }
                           }
                        }
                        else
                        {
                           sb.AppendFormat(CultureInfo.InvariantCulture,
                              "{0}{1}: {2}",
                              NEWLINE, pi.Name, pi.GetValue(currentException, null));
                        }
                     }
                  }

                  //append the stack trace
                  if (currentException.StackTrace != null)
                  {
                     sb.AppendFormat(CultureInfo.InvariantCulture,
                        "{0}{0}StackTrace Information{0}", NEWLINE);
                     sb.Append(currentException.StackTrace);
                  }

                  currentException = currentException.InnerException;
                  ++exceptionCount;
               }
               while (currentException != null);
            }

            //call the overloaded WriteEntry() method, passing the string builder content
            string escapedMethodName = SecurityElement.Escape(methodName);
            // The category is narrowed to a byte, so enum values above 255 wrap.
            WriteEntry((byte)category, sb.ToString(), module, escapedMethodName);
         }

      //implement the Publish() method without an exception
      public void Publish(LogCategory category, string message, string application,
         string module, string methodName, NameValueCollection additionalInfo)
      {
         if (!LoggingAllowed)
         {
            return;
         }
         //NOTE: kind of arbitrary on which of these checks are executed first
         if (message == null)
         {
            throw new ArgumentNullException("message");
         }
         else if (application == null)
         {
            throw new ArgumentNullException("application");
         }
         else if (module == null)
         {
            throw new ArgumentNullException("module");
         }
         else if (methodName == null)
         {
            throw new ArgumentNullException("methodName");
         }

         //don't write if _cfwLogger is null
         if (_cfwLogger == null)
         {
            return;
         }

         //don't write if the category is outside the filter requirements
         if (category > LogCategoryFilter)
         {
            return;
         }

         //create a new StringBuilder object
         StringBuilder sb = new StringBuilder();

         //append the supplied message to the string builder
         sb.Append(message);

         //if additionalInfo exists, append it to the end
         if (additionalInfo != null)
         {
            if (additionalInfo.Count > 0)
            {
               sb.AppendFormat("{0}{1}{0}Additional Info:", NEWLINE,
                  TEXT_SEPARATOR);

               foreach (string key in additionalInfo)
               {
                  sb.AppendFormat("{0}{1}: {2}", NEWLINE, key, additionalInfo.Get(key));
               }
            }
         }

         //call the overloaded WriteEntry() method, passing the string builder content
         string escapedMethodName = SecurityElement.Escape(methodName);
         WriteEntry((byte)category, sb.ToString(), module, escapedMethodName);
      }

      #endregion

      /// <summary>
      /// Initializes the CFW logger via COM (uses late binding, because the COM interops don't work).
      /// </summary>
      /// <returns></returns>
      private bool InitializeCfwLogger()
      {
         // Returns true only when the COM object was created, both CheckFilters and WriteEntry
         // were found, and Initialize ran without throwing.
         bool success = false;

         //attempt to create the CfwLogger via COM
         try
         {
            //initialize the late-bound CLogger COM object
            Assembly asmCfwLogger = null;
            try
            {
               // Late binding by partial name loads whichever matching interop assembly can be
               // found; a null result means the logger is left unusable.
               asmCfwLogger =
                  Assembly.LoadWithPartialName("Cfw.Logging.interop");
            }
            catch (FileNotFoundException e)
            {
               TraceWriter.WriteLine(string.Format(CultureInfo.InvariantCulture,
                  "Assembly 'Cfw.Logging.interop.dll' not found\n{0}", e.ToString()));
            }

            if (null == asmCfwLogger)
            {
               return false;
            }

            //instantiate the CLogger COM object
            _cfwLogger = asmCfwLogger.CreateInstance("Cfw.Logging.CLoggerClass");

            if (_cfwLogger == null) // Failed to create CfwLogger
            {
               return false;
            }

            //get the CheckFilters method
            _checkFiltersMethod = _cfwLogger.GetType().GetMethod("CheckFilters");
            if (null == _checkFiltersMethod)
            {
               return false;
            }

            //get the WriteEntry method
            _writeEntryMethod = _cfwLogger.GetType().GetMethod("WriteEntry");
            if (null == _writeEntryMethod)
            {
               return false;
            }
         }
         catch (COMException e)
         {
            TraceWriter.WriteLine(string.Format(CultureInfo.InvariantCulture,
                     "The CHAP log client failed to create the CHAP logger. The logger will be " +
                     "unusable. The error message was \"{0}\"; the HRESULT was 0x{1:x8}",
                     e.Message, e.ErrorCode));
         }
         catch (Exception e)
         {
            TraceWriter.WriteLine(string.Format(CultureInfo.InvariantCulture,
                     "The CHAP log client failed to create the CHAP logger. The logger will be " +
                     "unusable. The error message was \"{0}\"",
                     e.Message));
         }
         // After a caught creation exception, _cfwLogger may still be set, so Initialize is
         // attempted whenever an object exists.
         if (_cfwLogger != null)
         {
            try
            {
               //get the Initialize method
               MethodInfo initializeMethod = _cfwLogger.GetType().GetMethod("Initialize");
               if (null == initializeMethod)
               {
                  return false;
               }

               //call the Initialize method
               initializeMethod.Invoke(_cfwLogger, null);

               success = true;
            }
            catch (COMException e)
            {
               TraceWriter.WriteLine(string.Format(CultureInfo.InvariantCulture,
                        "The CHAP log client failed to initialize the CHAP logger (the HRESULT " +
                        "was 0x{0:x8}). The logger will be unusable.", e.ErrorCode));
            }
            catch (TargetInvocationException e)
            {
               TraceWriter.WriteLine(string.Format(CultureInfo.InvariantCulture,
                  "The CHAP log client failed to initialize the CHAP logger. Error message " +
                  "was \"{0}\"; inner exception \"{1}\". The logger will be unusable.",
                  e.Message, e.InnerException == null
                  ? "(not available)"
                  : e.InnerException.Message)
                  );
            }
         }

         return success;
      }

      /// <summary>
      /// A convenience method which is called by other overloads of the Publish() method.
      /// This method does the actual writing to the Windows CHAP log.
      /// </summary>
      /// <param name="category">The log category.</param>
      /// <param name="message">The log message.</param>
      /// <param name="module">The log application's module name.</param>
      /// <param name="methodName">Method method where the log was called within the
      /// log application.</param>
      protected virtual void WriteEntry(byte category, string message,
         string module, string methodName)
      {
         try
         {
            if (!LoggingAllowed)
            {
               return;
            }
            //check the filter status
            int filterStatus = 0;
            // This needs a successful InitializePublisher; before that the method fields are null
            // and the call throws a NullReferenceException, which these handlers do not catch.
            filterStatus = (int)_checkFiltersMethod.Invoke(_cfwLogger,
               new object[] { category, module });

            //return if the entry is not meant to be logged
            if (filterStatus == 0)
            {
               return;
            }

            //confirm the CHAP process ID
            UInt32 processGuid = NativeMethods.CoGetCurrentProcess();

            //initialize a thread ID to be supplied to the parameters
            UInt32 currentWin32ThreadId = 0;  // set thread = 0 so the manager will figure it out

            //call the WriteEntry method
            _writeEntryMethod.Invoke(_cfwLogger, new object[]
                  {
                     module,                 /* ModuleName */
                     processGuid,            /* ProcessGuid */
                     methodName,             /* MethodName */
                     currentWin32ThreadId,   /* ThreadGuid */
                     category,               /* MsgType */
                     message                 /* MsgText */
                  }
               );
         }
         catch (COMException e)
         {
            TraceWriter.WriteTrace(e, "Caught COMException in Cfw.Logger",
               "CfwLoggerPublisher", "WriteEntry()");
         }
         catch (TargetInvocationException e)
         {
            TraceWriter.WriteTrace(e, "Caught TargetInvocationException in Cfw.Logger",
               "CfwLoggerPublisher", "WriteEntry()");
         }
      }
   }
}
