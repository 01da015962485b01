using System.IO;
using System.Globalization;
using System.Xml;
using System.Xml.Schema;
using Solrolin.Framework.Core.Assemblies;
using Solrolin.Framework.Core.ExceptionHandling;
using Solrolin.Framework.Core.Logging;

namespace Solrolin.Framework.Core.Extensions
{
    /// <summary>
    /// Loads the newer plugin description format. It can optionally validate the file first, reads
    /// a per-plugin usage value, accepts Base and Hint data on resources, and wraps Extension
    /// elements in an Extensions container.
    /// </summary>
    public sealed class XmlPluginLoaderV21 : IPluginLoader
    {
        private delegate void OnElementDelegate(XmlElement xmlElement);
        private delegate void OnRequirementDelegate(XmlElement xmlElement, PluginLoadingYield loadingYield);

        #region Validation
        /// <summary>
        /// A strategy chosen at construction. It can be no validation, validation against schemas
        /// declared in or referenced by the document, or validation against one external XSD file.
        /// </summary>
        public abstract class ValidationMode
        {
            private class UnverifiedMode : ValidationMode
            {
                public override void Validate(string xmlPath)
                {
                }
            }

            private abstract class SchemaModeBase : ValidationMode
            {
                protected static void Validate(string xmlPath, XmlReaderSettings settings)
                {
                    using (XmlReader reader = XmlReader.Create("file://" + Path.GetFullPath(xmlPath), settings))
                    {
                        // The document is read to the end only so that every node passes through
                        // the validating reader. Nothing is kept from the read.
                        while (reader.Read())
                        {
                        }
                    }
                }

                protected static XmlReaderSettings GetXmlReaderSettings()
                {
                    XmlReaderSettings settings = new XmlReaderSettings();
                    settings.ValidationType = ValidationType.Schema;
                    // Inline schemas and schemaLocation hints are processed only in this mode,
                    // because here the document itself supplies its schema.
                    settings.ValidationFlags |= XmlSchemaValidationFlags.ProcessInlineSchema;
                    settings.ValidationFlags |= XmlSchemaValidationFlags.ProcessSchemaLocation;
                    settings.ValidationFlags |= XmlSchemaValidationFlags.ProcessIdentityConstraints;
                    settings.ValidationFlags |= XmlSchemaValidationFlags.ReportValidationWarnings;
                    settings.ValidationEventHandler += ValidationHandler;
                    settings.DtdProcessing = DtdProcessing.Parse;

                    return settings;
                }

                protected static XmlReaderSettings GetXmlReaderSettings(string xsdPath)
                {
                    XmlReaderSettings settings = new XmlReaderSettings();
                    // Only the given XSD is loaded in this mode. Schema location hints inside the
                    // document are not enabled, so the external file alone decides what is valid.
                    settings.Schemas.Add(XmlSchema.Read(new XmlTextReader("file://" + Path.GetFullPath(xsdPath)), null));
                    settings.ValidationType = ValidationType.Schema;
                    settings.ValidationFlags |= XmlSchemaValidationFlags.ProcessIdentityConstraints;
                    settings.ValidationFlags |= XmlSchemaValidationFlags.ReportValidationWarnings;
                    settings.ValidationEventHandler += ValidationHandler;
                    settings.DtdProcessing = DtdProcessing.Parse;

                    return settings;
                }

                /// <summary>
                /// Any validation event stops validation at the first problem. Because
                /// ReportValidationWarnings is set, this includes warnings as well as errors.
                /// </summary>
                private static void ValidationHandler(object sender, ValidationEventArgs args)
                {
                    throw new XmlException("Invalid XML: " + args.Message);
                }
            }

            private class EmbeddedSchemaMode : SchemaModeBase
            {
                public override void Validate(string xmlPath) => Validate(xmlPath, GetXmlReaderSettings());
            }

            private class SchemaMode : SchemaModeBase
            {
                private string m_xsdPath;

                public SchemaMode(string xsdPath) => m_xsdPath = xsdPath;

                public override void Validate(string xmlPath) => Validate(xmlPath, GetXmlReaderSettings(m_xsdPath));
            }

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
        }
        #endregion

        private IExtensionManagerEx m_extensionManager;
        private IExtensionPointTypeManager m_extensionPointTypeManager;
        private XmlExtensionManagerNodeBuilder m_nodeBuilder;
        private IPluginEx m_currentPlugin;
        private IAssemblyResolver m_assemblyResolver;
        private ValidationMode m_validationMode;

        public XmlPluginLoaderV21(
            IExtensionManager extensionManager,
            IExtensionPointTypeManager extensionPointTypeManager) : this(extensionManager, extensionPointTypeManager, ValidationMode.Unverified())
        {
        }
        public XmlPluginLoaderV21(
            IExtensionManager extensionManager,
            IExtensionPointTypeManager extensionPointTypeManager, ValidationMode validationMode)
        {
            // If the manager does not implement IExtensionManagerEx, this gives null, and the
            // failure only shows at the first call made on it.
            m_extensionManager = extensionManager as IExtensionManagerEx;
            m_assemblyResolver = FrameworkApplication.Instance.GetAssemblyResolver();
            m_extensionPointTypeManager = extensionPointTypeManager;
            m_nodeBuilder = new XmlExtensionManagerNodeBuilder(m_extensionPointTypeManager);
            m_validationMode = validationMode;
        }

        #region IPluginLoader Member
        public void Load(string fileName, PluginLoadingYield loadingYield)
        {
            DefaultApplicationLog.AddEntry(
                string.Format(CultureInfo.InvariantCulture, "Loading plugin description '{0}' ...", fileName),
                MessageType.Debug);

            // Cleared so that a failed or partly finished earlier load can never supply the plugin
            // for this one.
            m_currentPlugin = null;

            if (Path.IsPathRooted(fileName) == false)
            {
                fileName = Path.GetFullPath(fileName);
            }

            if (File.Exists(fileName) == false)
            {
                throw new FrameworkException(
                    "Failed to load plugin description.",
                    string.Format(CultureInfo.InvariantCulture, "The file '{0}' does not exist.", fileName),
                    "Lookup stack dump for calling method to fix."
                    );
            }

            // Validation reads the file on its own, before the DOM load. An invalid file throws
            // here before anything is parsed or registered. Unverified mode does nothing at this
            // step.
            m_validationMode.Validate(fileName);

            // create a XML DOM instances
            XmlDocument xmlDocument = new XmlDocument();
            xmlDocument.Load(fileName);

            // search for Plugin element (must be available)
            XmlElement pluginElement = ParsePlugin(xmlDocument, fileName);

            // validate Requires element
            ParseRequirements(pluginElement, "Requires", loadingYield, new OnRequirementDelegate(OnRequirements));

            // continue parsing only if there are no unresolved requirements
            if (loadingYield.HasUnresolvedRequirements)
            {
                DefaultApplicationLog.AddEntry(
                    string.Format(CultureInfo.InvariantCulture, "Loading plugin description '{0}' failed due to requirements.", fileName),
                    MessageType.Debug);

                return;
            }

            // search for AssemblyPaths element (can be omitted, so no exception needed)
            ParseElements(pluginElement, "AssemblyPaths", new OnElementDelegate(OnAssemblyPaths));

            // search for TypeLibraries element (can be omitted, so no exception needed)
            ParseElements(pluginElement, "TypeLibraries", new OnElementDelegate(OnTypeLibraries));

            // search for Resources element (can be omitted, so no exception needed)
            ParseElements(pluginElement, "Resources", new OnElementDelegate(OnResources));

            // search for Extensions element (can be omitted, so no exception needed)
            ParseElements(pluginElement, "Extensions", new OnElementDelegate(OnExtensions));

            // Added last, so any exception thrown while building resources or nodes leaves the
            // plugin unregistered.
            m_extensionManager.AddPlugin(m_currentPlugin);

            DefaultApplicationLog.AddEntry("Loading plugin description done.", MessageType.Debug);
        }
        #endregion

        #region Parse
        /// <summary>
        /// Parse the plugin element from the <paramref name="xmlDocument"/> and invokes the OnPlugin event method.
        /// </summary>
        /// <param name="xmlDocument">XML Document</param>
        /// <param name="fileName">File name</param>
        private XmlElement ParsePlugin(XmlDocument xmlDocument, string fileName)
        {
            XmlNodeList nodeList = xmlDocument.GetElementsByTagName("Plugin");
            if (nodeList.Count == 0)
            {
                throw new XmlException("plugin element missing");
            }

            if (nodeList.Count != 1)
            {
                throw new XmlException("plugin count violation");
            }

            XmlElement pluginElement = nodeList[0] as XmlElement;
            if (pluginElement == null)
            {
                throw new XmlException("xml element expected");
            }

            OnPlugin(pluginElement, fileName);

            return pluginElement;
        }

        /// <summary>
        /// Parse elements in xml document and invoke specified callback.
        /// </summary>
        /// <exception cref="XmlException">Thrown if a XML exception occured.</exception>
        private static void ParseElements(XmlElement xmlElement, string tagName, OnElementDelegate callback)
        {
            XmlNodeList nodeList = xmlElement.GetElementsByTagName(tagName);
            for (int i = 0; i < nodeList.Count; ++i)
            {
                XmlElement node = nodeList[i] as XmlElement;
                if (node != null)
                {
                    callback(node);
                }
            }
        }

        /// <summary>
        /// Parse elements in xml document and invoke specified callback.
        /// </summary>
        /// <exception cref="XmlException">Thrown if a XML exception occured.</exception>
        private static void ParseRequirements(XmlElement xmlElement, string tagName, PluginLoadingYield loadingYield,
            OnRequirementDelegate callback)
        {
            XmlNodeList nodeList = xmlElement.GetElementsByTagName(tagName);
            for (int i = 0; i < nodeList.Count; ++i)
            {
                XmlElement node = nodeList[i] as XmlElement;
                if (node != null)
                {
                    callback(node, loadingYield);
                }
            }
        }

        /// <summary>
        /// Parse extensions recursively
        /// </summary>
        /// <param name="xmlElement">XML element.</param>
        /// <param name="parentNode">Parent node for first level child nodes.</param>
        private void ParseExtensions(XmlElement xmlElement, IExtensionManagerNodeEx parentNode)
        {
            for (XmlNode currentNode = xmlElement.FirstChild; currentNode != null; currentNode = currentNode.NextSibling)
            {
                XmlElement node = currentNode as XmlElement;
                if (node != null)
                {
                    // build node
                    IExtensionManagerNodeEx currentTreeNode = m_nodeBuilder.CreateNode(node, parentNode, m_currentPlugin);
                    // AddNode may replace the reference with an existing node. The recursion below
                    // continues from whatever node the tree actually holds.
                    parentNode.AddNode(ref currentTreeNode);

                    // iterate over children
                    ParseExtensions(node, currentTreeNode);
                }
            }
        }
        #endregion

        #region Events
        /// <summary>
        /// Invoked if a plugin element in XML DOM source is found.
        /// </summary>
        /// <param name="pluginElement">Plugin element.</param>
        /// <param name="fileName">File name</param>
        private void OnPlugin(XmlElement pluginElement, string fileName)
        {
            // add plugin
            Plugin plugin = new Plugin();

            if (!pluginElement.HasAttribute("name"))
                throw new XmlException("name attribute missing");

            if (!pluginElement.HasAttribute("vendor"))
                throw new XmlException("vendor attribute missing");

            if (!pluginElement.HasAttribute("version"))
                throw new XmlException("version attribute missing");

            // get values
            plugin.Name = pluginElement.GetAttribute("name");
            plugin.Vendor = pluginElement.GetAttribute("vendor");
            plugin.Version = pluginElement.GetAttribute("version");
            plugin.Description = pluginElement.GetAttribute("description");
            plugin.Location = fileName;
            // A missing use attribute gives Optional. The value is matched by Enum.Parse without
            // regard to letter case, and an unknown name throws ArgumentException.
            plugin.Usage = pluginElement.HasAttribute("use") ? (PluginUse)System.Enum.Parse(typeof(PluginUse), pluginElement.GetAttribute("use"), true) : PluginUse.Optional;

            // hold reference on current plugin
            m_currentPlugin = plugin;
        }

        /// <summary>
        /// Invoked if a requirements element in XML DOM source is found.
        /// </summary>
        private void OnRequirements(XmlElement requirements, PluginLoadingYield loadingYield)
        {
            ParseRequirements(requirements, "ExtensionPoint", loadingYield, new OnRequirementDelegate(OnExtensionPoint));
        }

        /// <summary>
        /// Invoked if a extension point element in XML DOM source is found.
        /// </summary>
        private void OnExtensionPoint(XmlElement extensionPoint, PluginLoadingYield loadingYield)
        {
            if (extensionPoint.HasAttribute("path") == false)
            {
                throw new AttributeNotFoundException(extensionPoint, "path");
            }

            // check, if extension point exists 
            string extensionPointPath = extensionPoint.GetAttribute("path");
            if ((m_extensionManager.HasNode(extensionPointPath) == false))
            {
                // Unlike the older format, the plugin's own usage value decides how strictly an
                // unresolved requirement is treated. OnPlugin has already run, so m_currentPlugin
                // is never null here.
                loadingYield.Usage = m_currentPlugin.Usage;
                loadingYield.UnresolvedRequirements.Add(extensionPointPath);
            }
        }

        /// <summary>
        /// Invoked if a type libraries element in XML DOM source is found.
        /// </summary>
        private void OnTypeLibraries(XmlElement typeLibraries)
        {
            ParseElements(typeLibraries, "TypeLibrary", new OnElementDelegate(OnTypeLibrary));
        }

        /// <summary>
        /// Invoked if a type library element in XML DOM source is found.
        /// </summary>
        /// <exception cref="AttributeNotFoundException">Thrown, if a required attribute can not be found.</exception>
        /// <exception cref="XmlException">Thrown if this operation results in an invalid XML document.</exception>
        private void OnTypeLibrary(XmlElement typeLibrary)
        {
            if (typeLibrary.HasAttribute("location") == false)
            {
                throw new AttributeNotFoundException(typeLibrary, "location");
            }

            m_extensionPointTypeManager.RegisterTypeLibrary(typeLibrary.GetAttribute("location"));
        }

        /// <summary>
        /// Invoked if an assembly paths element in XML DOM source is found.
        /// </summary>
        private void OnAssemblyPaths(XmlElement assemblyPaths)
        {
            ParseElements(assemblyPaths, "AssemblyPath", new OnElementDelegate(OnAssemblyPath));
        }

        /// <summary>
        /// Invoked if an assembly path element in XML DOM source is found.
        /// </summary>
        /// <exception cref="AttributeNotFoundException">Thrown, if a required attribute can not be found.</exception>
        private void OnAssemblyPath(XmlElement assemblyPath)
        {
            if (assemblyPath.HasAttribute("path") == false)
            {
                throw new AttributeNotFoundException(assemblyPath, "path");
            }

            string path = assemblyPath.GetAttribute("path");
            // Only "true" or "false", in any letter case, are accepted. Any other value throws
            // FormatException.
            bool search = assemblyPath.HasAttribute("subdirs") ? bool.Parse(assemblyPath.GetAttribute("subdirs")) : false;
            m_assemblyResolver.AddPath(path, search ? PathResolvingPolicy.SearchSubdirsTooIfNotExists : PathResolvingPolicy.Search);
        }

        /// <summary>
        /// Invoked if a resources element in XML DOM source is found.
        /// </summary>
        private void OnResources(XmlElement resources)
        {
            ParseElements(resources, "Resource", new OnElementDelegate(OnResource));
        }

        /// <summary>
        /// Find an optional attribute by local name.
        /// </summary>
        /// <param name="element">XML element to search attribute for.</param>
        /// <param name="localName">Local name of the attribute.</param>
        /// <returns>Value of the attribute, or null if it is not present.</returns>
        private static string GetOptionalAttribute(XmlElement element, string localName)
        {
            if (element.HasAttribute(localName))
            {
                return element.GetAttribute(localName);
            }

            // Returning null, rather than an empty string, lets callers tell an absent attribute
            // apart from one that is present but empty.
            return null;
        }

        /// <summary>
        /// Find a required attribute by local name.
        /// </summary>
        /// <param name="element">XML element to search attribute for.</param>
        /// <param name="localName">Local name of the attribute.</param>
        /// <returns>Value of the attribute.</returns>
        /// <exception cref="AttributeNotFoundException">Thrown, if a required attribute can not be found.</exception>
        private static string GetRequiredAttribute(XmlElement element, string localName)
        {
            if (element.HasAttribute(localName))
            {
                return element.GetAttribute(localName);
            }

            // throw exception
            throw new AttributeNotFoundException(element, localName);
        }

        /// <summary>
        /// Invoked if a resource element in XML DOM source is found.
        /// </summary>
        /// <exception cref="AttributeNotFoundException">Thrown, if a required attribute can not be found.</exception>
        private void OnResource(XmlElement resourceElement)
        {
            // required 
            string path = GetRequiredAttribute(resourceElement, "location");

            Resource resource = new Resource(path);

            // get base name
            foreach (XmlElement element in resourceElement.GetElementsByTagName("Base"))
            {
                // A Base element without a name attribute throws, and the resource is not added.
                string baseName = GetRequiredAttribute(element, "name");
                foreach (XmlElement hintElement in element.GetElementsByTagName("Hint"))
                {
                    // InnerText joins all the text inside the Hint element, so any markup nested
                    // in it is flattened to plain text.
                    resource.AddHint(baseName, hintElement.InnerText);
                }
            }

            m_currentPlugin.AddResource(resource);
        }

        /// <summary>
        /// Called when extensions are found.
        /// </summary>
        /// <param name="extensions">Extensions element to parse.</param>
        private void OnExtensions(XmlElement extensions)
        {
            // In this format, Extension elements are looked up only beneath an Extensions
            // container. Because the search covers all descendants, nested Extension elements are
            // also handled here.
            ParseElements(extensions, "Extension", new OnElementDelegate(OnExtension));
        }

        /// <summary>
        /// Called when extension found.
        /// </summary>
        /// <param name="extension">Found extension element.</param>
        /// <exception cref="AttributeNotFoundException">Thrown if required attributes not found.</exception>
        private void OnExtension(XmlElement extension)
        {
            if (extension.HasAttribute("path") == false)
            {
                throw new AttributeNotFoundException(extension, "path");
            }

            string extensionPath = extension.GetAttribute("path");

            // fetch node if is already existing or create new
            IExtensionManagerNodeEx currentTreeNode = m_extensionManager.CreatePath(extensionPath);

            // iterate over children
            ParseExtensions(extension, currentTreeNode);
        }
        #endregion
    }
}
