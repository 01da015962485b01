using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Reflection;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

using Dorsavel.Base.Shared; 

namespace Dorsavel.Base.Shared
{
	/// <summary>
	/// The TraceWriter class cares about the correct configuration of the System.Diagnostics.Trace Listeners 
	/// and writes a given message to the configured Listeners or to the Console
	/// </summary>
	internal class TraceWriter
	{
		/// <summary>
		/// Set once by Configure and never reset, so the check for configured listeners runs only
		/// for the first write in the process.
		/// </summary>
		private static bool IsConfigured = false;

		/// <summary>
		/// Private constructor to avoid instatiation of a TraceWriter.
		/// Only static helper methods are offered by this class
		/// </summary>
  	[ExcludeFromCodeCoverage]
		private TraceWriter()
		{}

		/// <summary>
		/// Adds a Listener to the trace publisher.
		/// </summary>
		/// <param name="traceListener">the TraceListener to be added as a Listener for tracing purposes</param>
		internal static void AddTraceListener(TraceListener traceListener)
		{
			Trace.Listeners.Add(traceListener);
			// Only this listener type turns on AutoFlush, so each line reaches its file without an
			// explicit Flush; AutoFlush is global and then applies to every listener.
			if(traceListener is DorsavelTextWriterTraceListener)
			{
				Trace.AutoFlush = true;
			}
		}

		/// <summary>
		/// Configures the TraceWriter if it is not already configured.
		/// If no Trace Listeners are configured, the static TraceWriter class will use the
		/// console as a fallback destination for the output.
		/// </summary>
		private static void Configure()
		{
			if (IsConfigured)
			{
				return;
			}

			// check if there are trace listeners configured via configuration
			// otherwise remove the default trace listener
			if (!SystemDiagnosticsSection.Exists(new AppConfiguration()))
			{
				Trace.Listeners.Remove("Default");
			}

			IsConfigured = true;
		}

	  /// <summary>
		/// Writes the supplied message via the configured Trace Listeners, if present.
		/// </summary>
		/// <param name="message">the message to be written</param>
		internal static void WriteLine(string message)
		{
			Configure();

			Trace.WriteLine(message);
		}

	  /// <summary>
		/// Writes a message to the Trace writer that was configured using the output parameter
		/// </summary>
		/// <param name="message">the message to be written</param>
		/// <param name="module">the name of the module calling the method</param>
		/// <param name="methodName">the name of the method calling the writer</param>
		internal static void WriteTrace(string message, string module, string methodName)
		{
			StringBuilder sb = new StringBuilder();
			// The placeholders are out of order on purpose: the method name ({4}) follows the
			// module and the message ({3}) starts on the next line.
			sb.AppendFormat("{0}{1} <{2}> {4}{0}{3}", Environment.NewLine, DateTime.Now.ToString(CultureInfo.InvariantCulture), module, message, methodName);
			WriteLine(sb.ToString());
		}

		/// <summary>
		/// Writes a trace message to the configured traceWriter. A category prefix is added to the message.
		/// </summary>
		/// <param name="category">the log category that commands the category prefix</param>
		/// <param name="message">the message to be written</param>
		/// <param name="module">the name of the module calling the method</param>
		/// <param name="methodName">the name of the method calling the method</param>
		internal static void WriteTrace(LogCategory category, string message, string module, string methodName)
		{
			string categoryPrefix;

			switch (category)
			{
				case LogCategory.Error:
					categoryPrefix = "Error: ";
					break;
				case LogCategory.Warning:
					categoryPrefix = "Warning: ";
					break;
				case LogCategory.Info:
					categoryPrefix = "Info: ";
					break;
				// Categories other than Error, Warning and Info are written with no prefix.
				default:
					categoryPrefix = "";
					break;
			}

			WriteTrace(categoryPrefix + message, module, methodName);
		}

	  /// <summary>
		/// Writes a stack trace for exceptions
		/// </summary>
		/// <param name="exception">the exception containing the info</param>
		/// <param name="message">a user defined message to be included in the trace</param>
		/// <param name="module">the name of the module calling the method</param>
		/// <param name="methodName">the name of the method calling the writer</param>
		internal static void WriteTrace(Exception exception, string message, string module, string methodName)
		{
			string exceptionPrefix = "Exception";
			string separator = "*********************************************";
			string newLine = Environment.NewLine;
			StringBuilder sb = new StringBuilder();

			sb.AppendFormat(CultureInfo.InvariantCulture,"{0}{1} <{2}> {3}{0}", newLine, DateTime.Now, module, methodName);

			if (message != null && message.Length > 0)
			{
				sb.AppendFormat("{0}: {1}{2}{3}", exceptionPrefix, message, newLine, exception.Message);
			}
			else
			{
				sb.AppendFormat("{0}: {1}", exceptionPrefix, exception.Message);
			}

			Exception innerException = exception;
			int count = 1;

			// Walks the InnerException chain from the outer exception inward and numbers each
			// exception from 1; an exception whose InnerException is null gives exactly one block.
			do
			{
				sb.AppendFormat(CultureInfo.InvariantCulture, "{0}{0}Exception No. {1}{0}{2}", newLine, count.ToString(CultureInfo.InvariantCulture), separator);
				sb.AppendFormat(CultureInfo.InvariantCulture, "{0}Type: {1}", newLine, innerException.GetType().FullName);
				foreach (PropertyInfo info in innerException.GetType().GetProperties())
				{
					// InnerException and StackTrace are left out of the property dump because the
					// loop and the block below print them separately.
					if (info.Name != "InnerException" && info.Name != "StackTrace"
						&& info.GetValue(innerException, null) != null)
					{
						if (info.Name == "AdditionalInformation")
						{
							if (info.GetValue(innerException, null) != null)
							{
								// This cast assumes that any property named AdditionalInformation
								// is a NameValueCollection; any other type makes the cast throw.
								NameValueCollection nvc = (NameValueCollection)info.GetValue(innerException, null);
								{
									if (nvc.Count > 0)
									{
										sb.AppendFormat("{0}AdditionalInformation:", newLine);
										for (int i = 0; i < nvc.Count; ++i)
										{
											sb.AppendFormat("{0}{1}: {2}", newLine, nvc.GetKey(i), nvc[i]);
										}
									}
								}
							}
						}
						else
						{
							sb.AppendFormat("{0}{1}: {2}", newLine, info.Name, info.GetValue(innerException, null));
						}
					}
				}

				if (innerException.StackTrace != null)
				{
					sb.AppendFormat("{0}{0}StackTrace Information:{0}", newLine);
					sb.Append(innerException.StackTrace);
				}

				innerException = innerException.InnerException;
				count++;
			}
			while (innerException != null);

			WriteLine(sb.ToString());
		}
	}
  
  /// <summary>
	/// A formatter that produces standard c# format like this
	/// Namespace.ClassName+NestedClassName.MethodName(Param1Type, Param2Type)
	/// </summary>
	internal static class CSharpFormatter
	{
		public static string FormatMethod(MethodBase method)
		{    
			string declaringType = FormatType(method.DeclaringType);
			IEnumerable<string> paramTypes = from p in method.GetParameters()
											 select FormatTypeOrParam(p.ParameterType);
			string pars = "(" + string.Join(",",paramTypes) + ")";
			var args = method.IsConstructor ? "" : GenericPars(method.GetGenericArguments());                               
			return declaringType + "." + method.Name + args + pars;
		}

		public static string FormatType(Type type)
		{
			IList<Type> nesting = GetNesting(type);
			// GetGenericArguments on a nested generic type also returns the arguments of the
			// enclosing types. Split hands each nesting level only its own count. For example,
			// Outer<A>.Inner<B> gives [A,B]; the counts 1 and 2 become [A] and [B].
			var genArgs = Split(type.GetGenericArguments(), from t in nesting select t.GetGenericArguments().Length);
			var typeNames = from p in nesting.Zip(genArgs, (t, args) => new{ type = t, ga = args})
							select UnmangledName(p.type.Name) + GenericPars(p.ga);
	   
			// nesting[0] is the outermost type and gives the namespace; nested levels are joined
			// with '+', as in .NET type names.
			return nesting[0].Namespace + "." + string.Join("+", typeNames);
		}

		static IEnumerable<IEnumerable<T>> Split<T>(IEnumerable<T> items, IEnumerable<int> runs)
		{
			var groups = new List<IEnumerable<T>>();

			var e = items.GetEnumerator();
			int j = 0;
			foreach (var ni in runs)
			{
				var group = new List<T>();
				groups.Add(group);
				// j is not reset between runs, and the counts are cumulative per level, so each
				// level takes only the arguments added beyond those of the enclosing level.
				for (; j < ni; j++)
				{
					if (!e.MoveNext()) break;
					group.Add(e.Current);
				}
			}
			return groups;
		}

		static string GenericPars(IEnumerable<Type> args)
		{
			string Args = string.Join(",", args.Select(FormatTypeOrParam));
			if (Args != "") Args = "<" + Args + ">";
			return Args;
		}

		static string FormatTypeOrParam(Type type)    
		{    
			if (type.IsGenericParameter) return type.Name;    
			return FormatType(type);    
		}    


		static IList<Type> GetNesting(Type type)
		{
			var nesting = new List<Type>();
			while (type.IsNested)
			{
				nesting.Add(type);
				type = type.DeclaringType;
			}
			nesting.Add(type);
			nesting.Reverse();
			return nesting;
		}

		static string UnmangledName(string typeName)
		{
			// Strips the arity suffix that the CLR adds to generic type names, so "List`1" becomes
			// "List".
			var i = typeName.IndexOf("`");
			if (i < 0) return typeName;
			return typeName.Substring(0, i);
		}
	}
	/// <summary>
	/// But we would like it to look like the stack trace generated by .net
	/// </summary>
	internal abstract class StackTraceFormatter
	{

		public string FormattedStackTrace { get { return SB.ToString(); } }

		protected readonly StringBuilder SB = new StringBuilder();
		protected string Prefix { get { return _Prefix; } }
		private string _Prefix = "";

		public void FormatException(Exception exception)
		{
			Exception current = exception;
			FormatSingleException(current);
			while (true)
			{
				current = current.InnerException;
				if (current == null) break;
				AppendInnerExceptionSeparator();
				FormatSingleException(current);
			}
		}

		private void FormatSingleException(Exception exception)
		{
			AppendExceptionHeader(exception);
			StackTrace stack = new StackTrace(exception, true);
			if (stack.FrameCount > 0)
			{
				AppendStackTrace(stack);
			}
		}


		public void FormatStackTrace(StackTrace stack)
		{
			AppendStackTrace(stack);
		}

		private void AppendStackTrace(StackTrace stack)
		{
			foreach (StackFrame frame in stack.GetFrames())
			{
				AppendStackFrame(frame);
			}
		}

		protected abstract void AppendInnerExceptionSeparator();
		protected abstract void AppendExceptionHeader(Exception exception);
		protected abstract void AppendStackFrame(StackFrame frame);
	}
	/// <summary>
	/// For end users shown in UI
	/// </summary>
	internal class UserStackTraceFormatter : StackTraceFormatter
	{
		protected override void AppendStackFrame(StackFrame frame)
		{
		   
			SB.Append(Prefix);
			SB.Append("  at ");
			SB.Append(CSharpFormatter.FormatMethod(frame.GetMethod()));

			string filename = frame.GetFileName();
			if (filename != null)
			{
				SB.Append(" in ");
				SB.Append(filename);
				int lineNumber = frame.GetFileLineNumber();
				if (lineNumber != 0)
				{
					SB.Append(":line ");
					SB.Append(lineNumber);
					SB.Append(" (");
					SB.Append(frame.GetFileColumnNumber());
					SB.Append(")");
				}
			}
			SB.AppendLine();
		}

		protected override void AppendExceptionHeader(Exception exception)
		{
			SB.Append(Prefix);
			SB.Append(exception.GetType());
			SB.Append(": ");
			SB.AppendLine(exception.Message);
			foreach (DictionaryEntry d in exception.Data)
			{
				SB.Append("  Data: ");
				SB.Append(SafeToString(d.Key));
				SB.Append(" = ");
				SB.AppendLine(SafeToString(d.Value));
			}
		}

		protected override void AppendInnerExceptionSeparator()
		{
			SB.AppendLine();
			SB.AppendLine("-- Inner Exception of Above Exception -----------------------------------------------------------------------------");
			SB.AppendLine();
		}

		/// <summary>
		/// Data keys and values can come from any code, and a ToString that throws must not break
		/// the walkback, so "exception" is written in its place.
		/// </summary>
		private static string SafeToString(object key)
		{
			if (key == null) return "null";
			return SafeEval(key.ToString, "exception");
		}
		private static T SafeEval<T>(Func<T> func, T valueOnThrown)
		{
			try
			{
				return func();
			}
			catch (Exception)
			{
				return valueOnThrown;
			}
		}
	}
	/// <summary>
	/// For calculating hash codes over the types only
	/// </summary>
	internal class HashStackTraceFormatter : StackTraceFormatter
	{
		protected override void AppendStackFrame(StackFrame frame)
		{
			SB.Append("  at ");
			SB.AppendLine(CSharpFormatter.FormatMethod(frame.GetMethod()));
		}

		protected override void AppendExceptionHeader(Exception exception)
		{
			SB.AppendLine(exception.GetType().ToString());
		}

		protected override void AppendInnerExceptionSeparator()
		{
			// DO NOT APPEND TO the hash calc
		}
	}
}
