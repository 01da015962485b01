/*
 * Loads one plug-in description file into the extension system. It optionally validates the XML
 * against a schema, reads the single Plugin element into a plug-in object, and checks that every
 * required extension point path already exists. Only if none is missing does it register assembly
 * paths, type libraries, resources and extension node trees, and then hand the plug-in to the
 * extension manager. The plug-in under construction lives in m_currentPlugin, which the element
 * handlers read and fill. A macro table, built once from the framework directories, backs
 * ResolveMacros for both the loader and its node builder.
 */
using Solrolin.Framework.Core.Logging;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml;
using System.Xml.Schema;

namespace Solrolin.Framework.Core.Extensions
{
	///<summary>
	/// The Solrolin XML Plugin Loader.
	/// </summary>
	public sealed class XmlPluginLoaderV22 : IPluginLoader
	{
		#region Classes

		/// <summary>
		/// Strategy for checking a description file before it is parsed. Validate reports failure
		/// by throwing, and the factory methods select no checking, the schemas the file itself
		/// references, or a given XSD file.
		/// </summary>
		public abstract class ValidationMode
		{
			public abstract void Validate(string xmlPath);

			public static ValidationMode Unverified()
			{
				return new UnverifiedMode();
			}

			public static ValidationMode Schema()
			{
				return new EmbeddedSchemaMode();
			}

			public static ValidationMode Schema(string xsdPath)
			{
				return new SchemaMode(xsdPath);
			}

			private class UnverifiedMode : ValidationMode
			{
				public override void Validate(string xmlPath) { }
			}

			private abstract class SchemaModeBase : ValidationMode
			{
				/// <summary>
				/// Builds a file URI from the absolute path and reads every node. Any validation
				/// problem surfaces as the XmlException that the handler below throws out of Read.
				/// </summary>
				protected static void Validate(string xmlPath, XmlReaderSettings settings)
				{
					using (XmlReader reader = XmlReader.Create("file://" + Path.GetFullPath(xmlPath), settings))
					{
						// Read through the whole file so that each node gets validated.
						while (reader.Read())
						{
						}
					}
				}

				/// <summary>
				/// Settings for the embedded mode: schemas come from inline definitions and
				/// schemaLocation hints in the file itself, identity constraints are checked, and
				/// warnings go to the same handler as errors.
				/// </summary>
				protected static XmlReaderSettings GetXmlReaderSettings()
				{
					var settings = new XmlReaderSettings()
					{
						ValidationType = ValidationType.Schema,
					};
					settings.ValidationFlags |= XmlSchemaValidationFlags.ProcessInlineSchema;
					settings.ValidationFlags |= XmlSchemaValidationFlags.ProcessSchemaLocation;
					settings.ValidationFlags |= XmlSchemaValidationFlags.ProcessIdentityConstraints;
					settings.ValidationFlags |= XmlSchemaValidationFlags.ReportValidationWarnings;
					settings.ValidationEventHandler += ValidationHandler;
					settings.DtdProcessing = DtdProcessing.Parse;

					return settings;
				}

				/// <summary>
				/// Loads the given XSD up front and validates against it alone. Unlike the embedded
				/// mode, inline schemas and schemaLocation hints in the file are not processed.
				/// </summary>
				protected static XmlReaderSettings GetXmlReaderSettings(string xsdPath)
				{
					var settings = new XmlReaderSettings();
					settings.Schemas.Add(XmlSchema.Read(new XmlTextReader("file://" + Path.GetFullPath(xsdPath)), null));
					settings.ValidationType = ValidationType.Schema;
					settings.ValidationFlags |= XmlSchemaValidationFlags.ProcessIdentityConstraints;
					settings.ValidationFlags |= XmlSchemaValidationFlags.ReportValidationWarnings;
					settings.ValidationEventHandler += ValidationHandler;
					settings.DtdProcessing = DtdProcessing.Parse;
					return settings;
				}

				/// <summary>
				/// Throws on every event, warnings included, so a schema warning also aborts
				/// loading the description.
				/// </summary>
				private static void ValidationHandler(object sender, ValidationEventArgs args)
				{
					throw new XmlException("Invalid XML: " + args.Message);
				}
			}

			private class EmbeddedSchemaMode : SchemaModeBase
			{
				public override void Validate(string xmlPath)
				{
					SchemaModeBase.Validate(xmlPath, SchemaModeBase.GetXmlReaderSettings());
				}
			}

			private class SchemaMode : SchemaModeBase
			{
				public SchemaMode(string xsdPath)
				{
					m_xsdPath = xsdPath;
				}

				public override void Validate(string xmlPath)
				{
					SchemaModeBase.Validate(xmlPath, SchemaModeBase.GetXmlReaderSettings(m_xsdPath));
				}

				private string m_xsdPath;
			}
		}

		#endregion

		#region Delegates

		private delegate void OnElementDelegate(XmlElement xmlElement);

		private delegate void OnRequirementDelegate(XmlElement xmlElement, PluginLoadingYield loadingYield);

		#endregion

		#region Methods

		/// <summary>
		/// Constructs the loader.
		/// </summary>
		/// <param name="extensionManager"><see cref="IExtensionManager"/> implementation to work on.</param>
		/// <param name="extensionPointTypeManager"><see cref="IExtensionPointTypeManager"/> to load plugin locations from.</param>
		public XmlPluginLoaderV22(IExtensionManager extensionManager, IExtensionPointTypeManager extensionPointTypeManager) :
			this(extensionManager, extensionPointTypeManager, ValidationMode.Unverified())
		{
		}

		/// <summary>
		/// Constructs the loader.
		/// </summary>
		/// <param name="extensionManager"><see cref="IExtensionManager"/> implementation to work on.</param>
		/// <param name="extensionPointTypeManager"><see cref="IExtensionPointTypeManager"/> to load plugin locations from.</param>
		/// <param name="validationMode">Allows to specify an XML-schema file for plugin description validation.</param>
		public XmlPluginLoaderV22(IExtensionManager extensionManager, IExtensionPointTypeManager extensionPointTypeManager, ValidationMode validationMode) :
			this(extensionManager, extensionPointTypeManager, validationMode, null)
		{
		}

		/// <summary>
		/// Constructs the loader.
		/// </summary>
		/// <param name="extensionManager"><see cref="IExtensionManager"/> implementation to work on.</param>
		/// <param name="extensionPointTypeManager"><see cref="IExtensionPointTypeManager"/> to load plugin locations from.</param>
		/// <param name="callback">Allows to update the path macros before they are used.</param>
		public XmlPluginLoaderV22(IExtensionManager extensionManager, IExtensionPointTypeManager extensionPointTypeManager, UpdateMacrosCallback callback) :
			this(extensionManager, extensionPointTypeManager, ValidationMode.Unverified(), callback)
		{
		}

		/// <summary>
		/// Constructs the loader.
		/// </summary>
		/// <param name="extensionManager"><see cref="IExtensionManager"/> implementation to work on.</param>
		/// <param name="extensionPointTypeManager"><see cref="IExtensionPointTypeManager"/> to load plugin locations from.</param>
		/// <param name="validationMode">Allows to specify an XML-schema file for plugin description validation.</param>
		public XmlPluginLoaderV22(
			IExtensionManager extensionManager,
			IExtensionPointTypeManager extensionPointTypeManager,
			ValidationMode validationMode,
			UpdateMacrosCallback callback)
		{
			// Seeds one macro per FrameworkDirectory value, keyed by the enum name; for example,
			// 'ApplicationRootDirectory' maps to that directory as the running
			// FrameworkApplication reports it. FrameworkApplication.Instance therefore has to
			// exist before a loader is built.
			m_pathMacros = new Dictionary<string, string>();

			foreach (var macro in Enum.GetValues(typeof(FrameworkDirectory)))
			{
				var path = FrameworkApplication.Instance.GetDirectory((FrameworkDirectory)macro);

				m_pathMacros.Add(macro.ToString(), path);
			}

			// The callback receives the seeded table, and its return value replaces it, so it can
			// add, change or remove macros before any path is resolved.
			if (callback != null)
			{
				m_pathMacros = callback(m_pathMacros);
			}

			m_extensionManager = extensionManager as IExtensionManagerEx;
			m_assemblyResolver = FrameworkApplication.Instance.GetAssemblyResolver();
			m_extensionPointTypeManager = extensionPointTypeManager;
			m_nodeBuilder = new XmlExtensionManagerNodeBuilderV22(m_extensionPointTypeManager, this);
			m_validationMode = validationMode;
		}

		/// <summary>
		/// Performs the actual loading.
		/// </summary>
		/// <param name="fileName">Speaks for itself.</param>
		/// <param name="loadingYield">Used to inform the plugin loading manager about missing requirements.</param>
		public void Load(string fileName, PluginLoadingYield loadingYield)
		{
			DefaultApplicationLog.AddEntry(string.Format(CultureInfo.InvariantCulture, "Loading plugin description '{0}' ...", fileName), MessageType.Debug);
			// Resetting m_currentPlugin drops the plug-in left over from an earlier Load call. A
			// relative file name is made absolute against the process's current directory.
			m_currentPlugin = null;
			if (!Path.IsPathRooted(fileName))
				fileName = Path.GetFullPath(fileName);
			if (!File.Exists(fileName))
				throw new ExceptionHandling.FrameworkException(
					"Failed to load plugin description.",
					string.Format(CultureInfo.InvariantCulture, "The file '{0}' does not exist.", fileName),
					"Lookup stack dump for calling method to fix.");

			// Validation runs on the file before it is loaded into the DOM, so an invalid file
			// never reaches the parsers below.
			m_validationMode.Validate(fileName);

			var document = new XmlDocument();
			document.Load(fileName);

			var pluginElement = ParsePlugin(document, fileName);
			// Requirements are checked before any other section. A plug-in with missing extension
			// points therefore returns early without registering assembly paths, type libraries,
			// resources, nodes or itself, and the caller learns of this through loadingYield.
			ParseRequirements(pluginElement, "Requires", loadingYield, OnRequirements);
			if (loadingYield.HasUnresolvedRequirements)
			{
				DefaultApplicationLog.AddEntry(string.Format(CultureInfo.InvariantCulture, "Loading plugin description '{0}' failed due to requirements.", fileName), MessageType.Debug);
				return;
			}

			// Type libraries are registered with the same type manager that the node builder later
			// asks for factory instances, so they are processed before Extensions.
			ParseElements(pluginElement, "AssemblyPaths", OnAssemblyPaths);
			ParseElements(pluginElement, "TypeLibraries", OnTypeLibraries);
			ParseElements(pluginElement, "Resources", OnResources);
			ParseElements(pluginElement, "Extensions", OnExtensions);

			m_extensionManager.AddPlugin(m_currentPlugin);
			DefaultApplicationLog.AddEntry("Loading plugin description done.", MessageType.Debug);
		}

		private XmlElement ParsePlugin(XmlDocument xmlDocument, string fileName)
		{
			// get plugin element and "parse" it
			var plugins = xmlDocument.GetElementsByTagName("Plugin");
			// Exactly one Plugin element must exist anywhere in the document, since the tag search
			// covers all descendants and not only the root.
			if (plugins.Count == 0)
				throw new XmlException("plugin element missing");
			if (plugins.Count != 1)
				throw new XmlException("plugin count violation");
			var pluginElement = plugins[0] as XmlElement;
			if (pluginElement == null)
				throw new XmlException("xml element expected");
			OnPlugin(pluginElement, fileName);

			return pluginElement;
		}

		/// <summary>
		/// GetElementsByTagName searches all descendants, so a section such as Extensions is found
		/// at any depth below the given element, and nested elements with the same tag are visited
		/// as well.
		/// </summary>
		private static void ParseElements(XmlElement xmlElement, string tagName, OnElementDelegate callback)
		{
			var elements = xmlElement.GetElementsByTagName(tagName);
			for (var i = 0; i < elements.Count; ++i)
			{
				var element = elements[i] as XmlElement;
				if (element != null)
					callback(element);
			}
		}

		private static void ParseRequirements(XmlElement xmlElement, string tagName, PluginLoadingYield loadingYield, OnRequirementDelegate callback)
		{
			var elements = xmlElement.GetElementsByTagName(tagName);
			for (var i = 0; i < elements.Count; ++i)
			{
				var element = elements[i] as XmlElement;
				if (element != null)
					callback(element, loadingYield);
			}
		}

		private void ParseExtensions(XmlElement xmlElement, IExtensionManagerNodeEx parentNode)
		{
			// Only direct children are visited here. Each child becomes a node under parentNode
			// and then acts as parent for its own child elements, so the XML nesting is mirrored
			// in the node tree.
			for (var p = xmlElement.FirstChild; p != null; p = p.NextSibling)
			{
				var childXE = p as XmlElement;
				if (childXE != null)
				{
					var managerNode = m_nodeBuilder.CreateNode(childXE, parentNode, m_currentPlugin);

					// AddNode takes the node by ref, and the recursion below uses the variable as
					// it stands after that call.
					parentNode.AddNode(ref managerNode);

					ParseExtensions(childXE, managerNode);
				}
			}
		}

		private void OnPlugin(XmlElement pluginElement, string fileName)
		{
			var plugin = new Plugin();
			// The name, vendor and version attributes are mandatory. A missing description becomes
			// the empty string that GetAttribute returns. The 'use' attribute is matched
			// case-insensitively against PluginUse, defaults to Application when absent, and
			// throws for an unknown value.
			if (!pluginElement.HasAttribute("name"))
				throw new XmlException("name attribute missing");
			if (!pluginElement.HasAttribute("vendor"))
				throw new XmlException("vendor attribute missing");
			if (!pluginElement.HasAttribute("version"))
				throw new XmlException("version attribute missing");

			plugin.Name = pluginElement.GetAttribute("name");
			plugin.Vendor = pluginElement.GetAttribute("vendor");
			plugin.Version = pluginElement.GetAttribute("version");
			plugin.Description = pluginElement.GetAttribute("description");
			plugin.Location = fileName;
			plugin.Usage = pluginElement.HasAttribute("use") ? ((PluginUse)Enum.Parse(typeof(PluginUse), pluginElement.GetAttribute("use"), true)) : PluginUse.Application;

			m_currentPlugin = plugin;
		}

		private void OnRequirements(XmlElement requirements, PluginLoadingYield loadingYield)
		{
			ParseRequirements(requirements, "ExtensionPoint", loadingYield, OnExtensionPoint);
		}

		private void OnExtensionPoint(XmlElement extensionPoint, PluginLoadingYield loadingYield)
		{
			// A requirement names a node path. If the extension manager has no node at that path,
			// the path is recorded as unresolved and the yield takes this plug-in's usage; Load
			// then checks the yield and stops early.
			if (!extensionPoint.HasAttribute("path"))
				throw new global::Solrolin.Framework.Core.ExceptionHandling.AttributeNotFoundException(extensionPoint, "path");

			var path = extensionPoint.GetAttribute("path");
			if (!m_extensionManager.HasNode(path))
			{
				loadingYield.Usage = m_currentPlugin.Usage;
				loadingYield.UnresolvedRequirements.Add(path);
			}
		}

		private void OnTypeLibraries(XmlElement typeLibraries)
		{
			ParseElements(typeLibraries, "TypeLibrary", OnTypeLibrary);
		}

		private void OnTypeLibrary(XmlElement typeLibrary)
		{
			if (!typeLibrary.HasAttribute("location"))
				throw new global::Solrolin.Framework.Core.ExceptionHandling.AttributeNotFoundException(typeLibrary, "location");

			// The location can start with a macro and is resolved to an absolute path before it is
			// registered.
			var location = ResolveMacros(typeLibrary.GetAttribute("location"));
			m_extensionPointTypeManager.RegisterTypeLibrary(location);
		}

		private void OnAssemblyPaths(XmlElement assemblyPaths)
		{
			ParseElements(assemblyPaths, "AssemblyPath", OnAssemblyPath);
		}

		private void OnAssemblyPath(XmlElement assemblyPath)
		{
			if (!assemblyPath.HasAttribute("path"))
				throw new global::Solrolin.Framework.Core.ExceptionHandling.AttributeNotFoundException(assemblyPath, "path");

			var path = assemblyPath.GetAttribute("path");
			// When present, 'subdirs' must read true or false. It decides whether the resolver
			// also searches subfolders and defaults to no.
			var searchSubFolders = assemblyPath.HasAttribute("subdirs") ? bool.Parse(assemblyPath.GetAttribute("subdirs")) : false;
			m_assemblyResolver.AddPath(path, searchSubFolders ? global::Solrolin.Framework.Core.Assemblies.PathResolvingPolicy.IncludeSubFolders : global::Solrolin.Framework.Core.Assemblies.PathResolvingPolicy.DoNotInludeSubFolders);
		}

		private void OnResources(XmlElement resources)
		{
			ParseElements(resources, "Resource", OnResource);
		}

		private static string GetOptionalAttribute(XmlElement element, string localName)
		{
			return element.HasAttribute(localName) ? element.GetAttribute(localName) : null;
		}

		private static string GetRequiredAttribute(XmlElement element, string localName)
		{
			if (!element.HasAttribute(localName))
				throw new global::Solrolin.Framework.Core.ExceptionHandling.AttributeNotFoundException(element, localName);

			return element.GetAttribute(localName);
		}

		private void OnResource(XmlElement resourceElement)
		{
			// The location attribute is required and is macro-resolved. Each Base element inside
			// the resource must carry a name, and Hint texts are attached under that name.
			var resource = new Resource(ResolveMacros(GetRequiredAttribute(resourceElement, "location")));

			// optional hints
			foreach (var hintBaseElement in resourceElement.GetElementsByTagName("Base"))
			{
				var resourceBaseType = GetRequiredAttribute((XmlElement)hintBaseElement, "name");
				foreach (XmlElement hintElement in resourceElement.GetElementsByTagName("Hint"))
				{
					resource.AddHint(resourceBaseType, hintElement.InnerText);
				}
			}

			m_currentPlugin.AddResource(resource);
		}

		private void OnExtensions(XmlElement extensions)
		{
			ParseElements(extensions, "Extension", new OnElementDelegate(OnExtension));
		}

		private void OnExtension(XmlElement extension)
		{
			if (!extension.HasAttribute("path"))
				throw new global::Solrolin.Framework.Core.ExceptionHandling.AttributeNotFoundException(extension, "path");

			var path = extension.GetAttribute("path");
			// CreatePath supplies the node at the extension's path, which becomes the parent of
			// the extension's child elements.
			var parentNode = m_extensionManager.CreatePath(path);

			ParseExtensions(extension, parentNode);
		}

		/// <summary>
		/// Resolves a path that contains macros. A macro starts with "$(" or "${" and ends with ")" or "}" and gets resolved to a special system path.
		/// The names of the framework directories are supported as macros, e.g. $(ApplicationRootDirectory).
		/// </summary>
		/// <param name="path">The path in which to resolve all macros.</param>
		/// <returns>The resolved path with substituted macros.</returns>
		public string ResolveMacros(string path)
		{
			// Only a leading macro is recognised, closed by the first ')' or '}' respectively. For
			// '$(ApplicationRootDirectory)\lib\a.dll', the ')' sits at index 26, so the name is
			// Substring(2, 24), 'ApplicationRootDirectory', and the remainder after trimming
			// separators is 'lib\a.dll'. An unknown name or a missing closing bracket leaves the
			// macro text in place, and that path is then joined to the application root directory.
			var endChar = -1;
			if (path.StartsWith("$("))
			{
				endChar = path.IndexOf(')');
			}
			else if (path.StartsWith("${"))
			{
				endChar = path.IndexOf('}');
			}

			var resolvedPath = FrameworkApplication.Instance.GetDirectory(FrameworkDirectory.ApplicationRootDirectory);
			if (endChar != -1)
			{
				var macroName = path.Substring(2, endChar - 2);
				if (m_pathMacros.ContainsKey(macroName))
				{
					resolvedPath = m_pathMacros[macroName];
					path = path.Substring(endChar + 1).TrimStart(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
				}
			}

			// Only relative paths are joined to the chosen base directory and canonicalized; an
			// already rooted path is returned unchanged.
			if (!Path.IsPathRooted(path))
			{
				path = Path.Combine(resolvedPath, path);
				path = PlatformAPI.PathCanonicalize(path);
			}
			return path;
		}

		#endregion

		#region Members

		private IExtensionManagerEx m_extensionManager;
		private IExtensionPointTypeManager m_extensionPointTypeManager;
		private XmlExtensionManagerNodeBuilderV22 m_nodeBuilder;
		/// <summary>
		/// The plug-in being built by the current Load call. OnPlugin sets it, and the requirement,
		/// resource and extension handlers read it.
		/// </summary>
		private IPluginEx m_currentPlugin;
		private global::Solrolin.Framework.Core.Assemblies.IAssemblyResolver m_assemblyResolver;
		private ValidationMode m_validationMode;
		/// <summary>
		/// Maps macro names to directories. The table the constructor seeds uses case-sensitive
		/// keys, so '$(applicationrootdirectory)' does not match.
		/// </summary>
		private System.Collections.Generic.IDictionary<string, string> m_pathMacros;
		#endregion
	}
}
