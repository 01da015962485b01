using System;
using System.Configuration;
#if !NET8_0_OR_GREATER
#endif
using System.Reflection;
using System.Collections.Specialized;
using System.Xml;
using System.Globalization;
using System.Diagnostics;
using System.IO;

namespace Dorsavel.Base.Shared
{
	/// <summary>
	/// This class handles parsing of logger settings defined in XML config file.
	/// </summary>
	public class LoggerSectionHandler : IConfigurationSectionHandler
	{
		private const string TRACEFILENAME      = "traceFileName";
		private const string NEWTRACEFILE       = "newFile";
		private const string PUBLISHER_NODENAME = "publisher";
		private const string PUBLISHER_NAME     = "name";
		private const string PUBLISHER_ASSEMBLY = "assembly";
		private const string PUBLISHER_TYPE     = "type";
		private const string PUBLISHER_LOGCATEGORYFILTER = "logCategoryFilter";
		private const string PUBLISHER_TARGETCULTURE = "targetCulture";
		private const string PUBLISHER_UICULTURE = "CURRENT_UI";

		/// <summary>
		/// Reads XML Node containing information about logger settings
		/// </summary>
		/// <param name="parent">
		/// parent config settings object
		/// </param>
		/// <param name="configContext">
		/// config context
		/// </param>
		/// <param name="section">
		/// XML node containing config settings
		/// </param>
		/// <returns>
		/// Returns <code>LoggerSettings</code> object instance
		/// </returns>
		public object Create(object parent, object configContext, XmlNode section)
		{
			LoggerSettings loggerSettings = new LoggerSettings();

			try
			{
				if (section == null)
				{
					return loggerSettings;
				}

				// Read file trace name
				XmlAttributeCollection trace = section.Attributes;
				XmlNode traceFileName = trace.RemoveNamedItem(TRACEFILENAME);
				XmlNode newFile       = trace.RemoveNamedItem(NEWTRACEFILE);
			
				if (traceFileName != null)
				{
				  loggerSettings.TraceFileName = traceFileName.Value;
				}
				if (newFile != null)
				{
				  loggerSettings.NewTraceFile = Convert.ToBoolean(newFile.Value);
				}

				foreach(XmlNode pubNode in section.ChildNodes)
				{
					if (pubNode.Name == PUBLISHER_NODENAME)
					{
						PublisherSettings pubSettings = new PublisherSettings();

						// Read Publisher settings from the config file
						XmlAttributeCollection publisherAtrrs = pubNode.Attributes;
						XmlNode publisherName = publisherAtrrs.RemoveNamedItem(PUBLISHER_NAME);
						XmlNode assemblyName  = publisherAtrrs.RemoveNamedItem(PUBLISHER_ASSEMBLY);
						XmlNode typeName      = publisherAtrrs.RemoveNamedItem(PUBLISHER_TYPE);
						XmlNode logCategoryFilter = publisherAtrrs.RemoveNamedItem(PUBLISHER_LOGCATEGORYFILTER);
						XmlNode targetCulture = publisherAtrrs.RemoveNamedItem(PUBLISHER_TARGETCULTURE);

						if (publisherName != null)
						{
						  pubSettings.Name = publisherName.Value;
						}
						if (assemblyName != null)
						{
						  pubSettings.AssemblyName = assemblyName.Value;
						}
						if (typeName != null)
						{
						  pubSettings.TypeName = typeName.Value;
						}
						if (logCategoryFilter != null)
						{
							uint filterValue = Convert.ToUInt16(logCategoryFilter.Value);

							pubSettings.LogCategoryFilter = (LogCategory)filterValue;
						}
						if (targetCulture != null)
						{
							try
							{
								if (PUBLISHER_UICULTURE.CompareTo(targetCulture.Value) == 0)
								{
									pubSettings.TargetCulture = System.Globalization.CultureInfo.CurrentUICulture;
								}
								else
								{
									pubSettings.TargetCulture = System.Globalization.CultureInfo.GetCultureInfo(targetCulture.Value);
								}
							}
							catch (Exception)
							{
								// if it is not possible to create targetCulture (e.g. wrong name) use
								// the Invarian Culture as a fallback
								pubSettings.TargetCulture = System.Globalization.CultureInfo.InvariantCulture;
							}
						}

						// Now read all the parameters for general publisher, i.e. init string
						// Note: by now all Named items have already been removed
						for(int i=0; i<publisherAtrrs.Count; i++)
						{
							pubSettings.AddOtherAttributes(publisherAtrrs.Item(i).Name, publisherAtrrs.Item(i).Value);
						}

						loggerSettings.Publishers.Add(pubSettings);
					}
				}

				loggerSettings.Publishers.TrimToSize();
			}
			catch(Exception)
			{
			}

			return loggerSettings;
		}
	}

	/// <summary>
	/// Resource entry composed of id, category and return message from resource files.
	/// </summary>
	public class ResourceEntry : ILogEntry
	{
		private readonly System.Resources.ResourceManager m_ResourceManager;
		private readonly string          m_MessageId;
		private readonly object[]        m_Args;

		/// <summary>
		/// Returns the context information of this log entry.
		/// </summary>
		public ILogContext Context {get; protected set;}

		/// <summary>
		/// Returns the category of this log entry.
		/// </summary>
		public LogCategory Category {get; protected set;}

		/// <summary>
		/// Returns the namevaluecollection with additional infomation about this log entry.
		/// </summary>
		public NameValueCollection AdditionalInfo { get; set; }

		/// <summary>
		/// Constructor for resource entys.
		/// </summary>
		/// <param name="resourceManager">the resource manager to use</param>
		/// <param name="category">the loggingcategory</param>
		/// <param name="messageId">The id for the message</param>
		public ResourceEntry(System.Resources.ResourceManager resourceManager, LogCategory category, string messageId) 
			: this(resourceManager, category, messageId, LogContext.Emtpy)
		{ }

		/// <summary>
		/// Constructor for resource entys.
		/// </summary>
		/// <param name="resourceManager">the resource manager to use</param>
		/// <param name="category">the loggingcategory</param>
		/// <param name="messageId">The id for the message</param>
		/// <param name="args">The args</param>
		public ResourceEntry(System.Resources.ResourceManager resourceManager, LogCategory category, string messageId, params object[] args)
			: this (resourceManager, category, messageId)
		{
			m_Args      = args;
		}

		/// <summary>
		/// Constructor for resource entys.
		/// </summary>
		/// <param name="resourceManager">the resource manager to use</param>
		/// <param name="category">the loggingcategory</param>
		/// <param name="messageId">The id for the message</param>
		/// <param name="context">The context to use</param>
		public ResourceEntry(System.Resources.ResourceManager resourceManager, LogCategory category, string messageId, ILogContext context)
		{
			m_ResourceManager = resourceManager;
			Category    = category;
			m_MessageId = messageId;
			Context     = context;
		}

		/// <summary>
		/// Constructor for resource entys.
		/// </summary>
		/// <param name="resourceManager">the resource manager to use</param>
		/// <param name="category">the loggingcategory</param>
		/// <param name="messageId">The id for the message</param>
		/// <param name="context">The context to use</param>
		/// <param name="args">The arguments</param>
		public ResourceEntry(System.Resources.ResourceManager resourceManager, LogCategory category, string messageId, ILogContext context, params object[] args)
			: this (resourceManager, category, messageId, context)
		{
			this.m_Args = args;
		}

		/// <summary>
		/// Returns the ResourceEntry as a localized string.
		/// </summary>
		/// <returns>the ResourceEntry as a localized string.</returns>
		public string ToString(CultureInfo formatProvider)
		{
			return GetMessage(formatProvider);
		}

		private string GetMessage(CultureInfo cultureInfo)
		{
			try
			{
				//Get the basic Message.
				string baseString = m_ResourceManager.GetString(m_MessageId, cultureInfo);
				//Null means ID was not found in resource file
				if (string.IsNullOrEmpty(baseString))
				{
					return m_MessageId;
				}

				//Format the message.
				try
				{
					//Use current culture: since the formatting result will be logged as
					//ResourceEntry and then fed into the trace publisher.
					return m_Args != null ? string.Format(cultureInfo.IsNeutralCulture ? CultureInfo.InvariantCulture : cultureInfo, baseString, m_Args) : baseString; 
				}
				catch (FormatException formatEx)
				{
					//Oops, format error. Generate a useful message for the developer
					if (m_Args != null)
					{
						System.Text.StringBuilder sb = new System.Text.StringBuilder();
						foreach (object arg in m_Args)
						{
							sb.AppendFormat(CultureInfo.InvariantCulture, "'{0}' ", arg);
						}
						return string.Format("<FormatException: {0}>\nOriginal message: '{1}'\nArguments: ({2})", formatEx.Message, baseString, sb);
					}
					return baseString;
				}
			}
			catch (Exception)
			{
				return m_MessageId;
			}
		}
	}

	/// <summary>
	/// Contains methods that do localized logging based on ResourceManager.
	/// Log messages are stored in resource files and are retrieved based on ids and specified cultures.
	/// </summary>
	public sealed class ResourceLogger
	{
		private readonly System.Resources.ResourceManager     m_ResourceManger;
		/// <summary>
		/// Constructor with resourceManager
		/// </summary>
		/// <param name="resourceManager">
		/// Resource manager that points to the appropriate resources
		/// </param>
		public ResourceLogger(System.Resources.ResourceManager resourceManager)
		{
			m_ResourceManger = resourceManager;
		}

		/// <summary>
		/// Constructor with message type
		/// </summary>
		/// <param name="resourceType">
		/// Type of the object that contains the messages that are loggeg based on ids
		/// </param>
		public ResourceLogger(Type resourceType)
		{
			m_ResourceManger = new System.Resources.ResourceManager(resourceType);
		}

		/// <summary>
		/// Logs a string that is retrieved from a resource file under the given id.
		/// </summary>
		/// <param name="category">the logging category</param>
		/// <param name="messageId">the message id</param>
		public void LogMessage(LogCategory category, string messageId)
		{
			ResourceEntry entry = new ResourceEntry(
										  m_ResourceManger,
										  category,
										  messageId,
                                          new LogContext(
                                            AppDomain.CurrentDomain.FriendlyName,
                                            System.Reflection.Assembly.GetCallingAssembly().GetName().Name,
                                            GetCallingMethodString()));

			Logger.LogMessage(entry);
		}

		/// <summary>
		/// Logs a string that is retrieved from a resource file under the given id.
		/// </summary>
		/// <param name="category">the loggingcategory</param>
		/// <param name="messageId">the id of the message</param>
		/// <param name="args">the arguments to use when instatiating the message</param>
		public void LogMessage(LogCategory category, string messageId, params object[] args)
		{
			ResourceEntry entry = new ResourceEntry(
										  m_ResourceManger, 
										  category,
										  messageId,
                                          new LogContext(
                                              AppDomain.CurrentDomain.FriendlyName,
                                              System.Reflection.Assembly.GetCallingAssembly().GetName().Name,
                                              GetCallingMethodString()),
										  args);

			Logger.LogMessage(entry);
		}

		/// <summary>
		/// Logs a string that is retrieved from a resource file under the given id.
		/// </summary>
		/// <param name="category">the loggingcategory</param>
		/// <param name="messageId">the id of the message</param>
		/// <param name="context">the context to use</param>
		public void LogMessage(LogCategory category, string messageId, ILogContext context)
		{
			ResourceEntry entry = new ResourceEntry(
										  m_ResourceManger,
										  category, 
										  messageId,
										  context);

			Logger.LogMessage(entry);
		}

		/// <summary>
		/// Logs a string that is retrieved from a resource file under the given id.
		/// </summary>
		/// <param name="category">the loggingcategory</param>
		/// <param name="messageId">the id of the message</param>
		/// <param name="context">the context to use</param>
		/// <param name="args">the arguments to instatiate the message</param>
		public void LogMessage(LogCategory category, string messageId, ILogContext context, params object[] args)
		{
			ResourceEntry entry = new ResourceEntry(
										  m_ResourceManger, 
										  category, 
										  messageId, 
										  context, args);

			Logger.LogMessage(entry);
		}

		/// <summary>
		/// Method to get the String Representation of the Callin Method
		/// </summary>
		/// <returns>the String Representation of the Callin Method</returns>
		private static string GetCallingMethodString()
		{
			if (!Environment.Is64BitProcess)
			{
				StackFrame callStack = new StackTrace(true).GetFrame(2);
				MethodBase m         = callStack.GetMethod();

				return string.Format(CultureInfo.InvariantCulture, "{0}.{1}() in {2}:line {3}", m.DeclaringType.FullName, m.Name, Path.GetFileName(callStack.GetFileName()), callStack.GetFileLineNumber());
			}

			return string.Empty;
		}
	}
}
