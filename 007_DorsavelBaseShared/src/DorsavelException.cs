using System;
using System.Collections;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Runtime.Serialization;
using System.Security.Permissions;
using System.Text;

namespace Dorsavel.Base.Shared
{

#region DorsavelException

/// <summary>
///  Basic exception type for all products
/// </summary>
///
[Serializable]
public class DorsavelException : System.Exception
{
	#region Comment
///
///  Detailed description of the exception data
///  Allows implementing classes to inject a (Type-Specific) Human readable string which represents a specific error
///  Adds support for sending/receiving exceptions over remoting interface (must implement Serializable)
///
#endregion
#region Constants

	///
	///  Most method call stack frames to include
	///  Call stack details are still logged, this constant controls the size of the generated
	///  call stack string populating an exception instance
	///
const int c_maxCallStack = 17;

	///
	///  Number of frames in the logged call stack to assume are infrastructure specific and should skip
	///  when reporting the exception call stack.
	///
const int c_stackFramesToSkip = 2;

#endregion
#region Fields

	///
	/// Designator of the logged or presented error
	///
	string m_sErrorId;

	///
	///  Full name of the assembly that has raised the exception
	///
	string m_assemblyName;

	///
	///  Values to differentiate the error situation from the presented one if localized error message
	///		has a form like "You cannot start or end the system while the signal is high."
	///	 vs.                "You cannot start <nth> the <k?|system> while the <jth> is <state>."
	///
	ICollection m_argList;

	///
	///  Resource where this error source can be found 
	///
	string m_resourceFile;

	///
	///  Stored call stack as string so exception is portable
	///
	string m_callStack;

#endregion
#region Accessors

	/// <summary>
	/// Gets or sets the ErrorId Property.
	/// </summary>
	public string ErrorId
	{
		get
		{
			return this.m_sErrorId;
		}
		set
		{
			m_sErrorId = value;

			// Send this exception to the infrastructure log once the resource file is known as well
			if (null != this.ResourceFile)
			{
				// Logging fires only when both ErrorId and ResourceFile are set, so whichever
				// setter runs second triggers it; setting either again with the other present logs
				// the exception a second time.
				string sCallingMethod = GetCallingMethodString();
				// GetCallingAssembly here reports the assembly that called this setter, which may
				// differ from the one stored in AssemblyName by the constructor.
				Dorsavel.Base.Shared.Logger.LogException(this, "Exception created by method " + sCallingMethod, new object[] {Assembly.GetCallingAssembly().GetName().Name, sCallingMethod});
			}
		}
	}	
	
	/// <summary>
	/// Gets or sets the ArgList Property.
	/// </summary>
	public ICollection ErrorArgList
	{
		get
		{
			return this.m_argList;
		}
		set
		{
			m_argList = value;
		}
	}
	
	/// <summary>
	/// Gets or sets the AssemblyID Property.
	/// </summary>
	public string AssemblyName
	{
		get
		{
			return m_assemblyName;
		}
		set
		{
			m_assemblyName = value;
		}
	}

	/// <summary>
	/// Gets or sets the ResourceFile Property.
	/// </summary>
	public string ResourceFile
	{
		get
		{
			return this.m_resourceFile;
		}
		set
		{
			m_resourceFile = value;
			
			// Send this exception to the infrastructure log once the error id is known as well
			if (null != this.ErrorId)
			{
				// Same rule as the ErrorId setter: the log entry is written once both values are
				// known, by whichever is assigned last.
				string sCallingMethod = GetCallingMethodString();
				Dorsavel.Base.Shared.Logger.LogException(this, "Exception created by method " + sCallingMethod, new object[] {Assembly.GetCallingAssembly().GetName().Name, sCallingMethod});
			}
		}
	}	
	
	/// <summary>
	/// Gets or sets the CallStack Property.
	/// </summary>
	public string CallStack
	{
		get
		{
			return this.m_callStack;
		}
		set
		{
			this.m_callStack = value;
		}
	}

#endregion
#region Property Overrides
	///
	///  Read the human-readable description of the exception in English from the
	///  resources of the implementing product
	///
public override string Message
{
	get
	{
		// No Localized error available;
		if (null == ErrorId)
			return base.Message;

		// No resource available for this exception
		if (null == this.ResourceFile)
			return base.Message;
	
		// Passing "en" asks the resource manager for English text; when no string is found the
		// property returns null rather than base.Message.
		return NlsMessageString("en");
	}
}

	///
	///  Read the human-readable description of the exception from the resources
	///  of the implementing product
	///
public string LocalizedMessage
{
	get
	{
		// No Localized error available;
		if (null == ErrorId)
			return null;

		// No resource available for this exception
		if (null == this.ResourceFile)
			return null;
			
		// Passing null selects the current UI culture.
		return NlsMessageString(null);
	}
}

#endregion
#region NLS Utilities

string NlsMessageString(string culture)
{
	string args = null;
	Assembly resourceAssembly = this.GetType().Assembly;

	// The resource base name is resolved in the assembly of the runtime type, so a derived
	// exception in another assembly reads its own resources.
	ResourceManager resourceManager = new ResourceManager(this.ResourceFile, resourceAssembly);
	
	if (null == resourceManager)
		return null;
		
	try
	{
		CultureInfo culture_info;
		if (culture == null)
			culture_info = CultureInfo.CurrentUICulture;
		else
			culture_info = new CultureInfo(culture);

		// A missing ErrorId key yields null, and then no formatting is attempted.
		args  = resourceManager.GetString(this.ErrorId, culture_info);
		if (null != args && null != this.ErrorArgList)
		{
			object[] formatArgs = new object[this.ErrorArgList.Count];
			this.ErrorArgList.CopyTo(formatArgs, 0);
			// Placeholders are filled in collection order; with text "Signal {0} is {1}" and args
			// ["A", "high"] the result is "Signal A is high". A placeholder beyond the argument
			// count makes string.Format throw FormatException, which is not caught here.
			args = string.Format(culture_info, args, formatArgs);
		}
	}
	catch (MissingManifestResourceException e)
	{
		// A missing resource set is only traced, and the method then returns null.
		Dorsavel.Base.Shared.Logger.Write(Dorsavel.Base.Shared.LogCategory.TraceFunction, e.ToString());
	}
	
	return args;
}
#endregion
#region Constructors and Destructors

	///
	///  Default constructor - required by System.Exception
	///
public DorsavelException() : base()
{
	// GetCallingAssembly is captured in the constructor so AssemblyName names the assembly that
	// created the exception.
	AssemblyName = Assembly.GetCallingAssembly().FullName;
	CallStack = GetCallStackString();
}
	///
	///  Creates the exception with the given message and sends it to the infrastructure log.
	///
public DorsavelException(string message) : base(message)
{
	AssemblyName = Assembly.GetCallingAssembly().FullName;
	CallStack = GetCallStackString();
	
	// Send this exception to the infrastructure log
	string callingMethod = GetCallingMethodString();
	// Only this constructor logs unconditionally; the default and inner-only constructors never
	// log.
	Dorsavel.Base.Shared.Logger.LogException(this, "Exception created by method " + callingMethod, new object[] {Assembly.GetCallingAssembly().GetName().Name, callingMethod});
}

public DorsavelException(string message, Exception inner) : base(message, inner) 
{
	AssemblyName = Assembly.GetCallingAssembly().FullName;
	CallStack = GetCallStackString();
	
	// Send this exception to the infrastructure log if a message was given
	if (null != message)
	{
		string callingMethod = GetCallingMethodString();
		Dorsavel.Base.Shared.Logger.LogException(this, "Exception created by method " + callingMethod, new object[] {Assembly.GetCallingAssembly().GetName().Name, callingMethod});
	}
}

public DorsavelException(Exception inner) : base("", inner) 
{
	AssemblyName = Assembly.GetCallingAssembly().FullName;
	CallStack = GetCallStackString();
	
}

	///
	///  Constructor added to support SerializationInfo
	///
protected DorsavelException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
{
	if (null == info)
		throw new ArgumentNullException("info");

	// Fields are read back in the same names written by GetObjectData. CallStack is neither
	// written nor read, so it is null after deserialization.
	AssemblyName = info.GetString("AssemblyName");
	ErrorArgList = info.GetValue("ErrorArgList", typeof(ICollection)) as ICollection;
	// Assigning ErrorId and then ResourceFile through their setters makes the deserialized
	// instance log itself again once both are non-null.
	ErrorId = info.GetString("ErrorId");
	ResourceFile = info.GetString("ResourceFile");

}

#endregion
#region Serialization Support

[SecurityPermissionAttribute(SecurityAction.Demand,  SerializationFormatter=true)]
public override void GetObjectData(SerializationInfo info, StreamingContext context)
{
	if (null == info)
		throw new ArgumentNullException("info");
		
	// The base data must be added first so the base deserialization constructor finds its own
	// entries.
	base.GetObjectData(info, context);
	info.AddValue(  "AssemblyName", AssemblyName);
	info.AddValue(  "ErrorArgList", ErrorArgList);
	info.AddValue(  "ErrorId", ErrorId);
	info.AddValue(  "ResourceFile", ResourceFile);
}
#endregion
#region Internal Methods

private static string GetCallingMethodString()
{
	StackTrace StackTrace = new StackTrace(true);
	// Frame 2 skips this method and the constructor or setter that called it, landing on the code
	// that created or configured the exception. A deeper call chain, such as a derived
	// constructor, shifts which method is reported.
	StackFrame callingStackFrame = StackTrace.GetFrame(2);
	System.Reflection.MethodBase mb = callingStackFrame.GetMethod();
	// File name and line number need debug symbols; without them the file part is empty and the
	// line is 0.
	string sCallingMethod = String.Format(CultureInfo.InvariantCulture, "{0}.{1}() in {2}:line {3}", mb.DeclaringType.FullName.ToString(), mb.Name.ToString(), Path.GetFileName(callingStackFrame.GetFileName()), callingStackFrame.GetFileLineNumber().ToString(CultureInfo.InvariantCulture));
	return sCallingMethod;
}

private static string GetCallStackString()
{
	StackTrace StackTrace = new StackTrace(true);
	StringBuilder callStack = new StringBuilder();

	// The first two frames are this method and the constructor calling it, so they are left out.
	if (StackTrace.FrameCount > c_stackFramesToSkip)
	{
		// At most 15 frames are written (indices 2 to 16), because c_maxCallStack bounds the index
		// and not the number of frames.
		for(int index = c_stackFramesToSkip, count = Math.Min(StackTrace.FrameCount, c_maxCallStack); index < count; index++)
		{
			StackFrame stackFrame = StackTrace.GetFrame(index);
			System.Reflection.MethodBase mb = stackFrame.GetMethod();

			callStack.AppendFormat(CultureInfo.InvariantCulture, "\r\n   {0}.{1}() in {2}:line {3})", mb.DeclaringType.FullName.ToString(), mb.Name.ToString(), Path.GetFileName(stackFrame.GetFileName()), stackFrame.GetFileLineNumber().ToString(CultureInfo.InvariantCulture));
		}
	}

	return callStack.ToString();
}		

#endregion
}

#endregion

}
