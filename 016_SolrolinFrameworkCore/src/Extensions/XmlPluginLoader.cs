using System.IO;
using System.Globalization;
using System.Xml;
using Solrolin.Framework.Core.Assemblies;
using Solrolin.Framework.Core.ExceptionHandling;
using Solrolin.Framework.Core.Logging;

namespace Solrolin.Framework.Core.Extensions
{
    /// <summary>
    /// Loads the older plugin description format. Requirements are checked before anything is
    /// registered, so a plugin whose extension points are missing leaves no assembly paths, type
    /// libraries, resources or tree nodes behind.
    /// </summary>
    public sealed class XmlPluginLoader : IPluginLoader
    {
        private delegate void OnElementDelegate(XmlElement xmlElement);
        private delegate void OnRequirementDelegate(XmlElement xmlElement, PluginLoadingYield loadingYield);

        private IExtensionManagerEx m_extensionManager;
        private IExtensionPointTypeManager m_extensionPointTypeManager;
        private XmlExtensionManagerNodeBuilder m_nodeBuilder;
        private IPluginEx m_currentPlugin;
        private IAssemblyResolver m_assemblyResolver;

        public XmlPluginLoader(
            IExtensionManager extensionManager,
            IExtensionPointTypeManager extensionPointTypeManager)
        {
            // The cast gives null if the manager does not implement IExtensionManagerEx. The
            // constructor does not check this, so the failure would only appear at the first
            // HasNode, CreatePath or AddPlugin call.
            m_extensionManager = extensionManager as IExtensionManagerEx;
            // The resolver is taken from the application singleton once, at construction.
            // FrameworkApplication.Instance must therefore already be available when this loader
            // is created.
            m_assemblyResolver = FrameworkApplication.Instance.GetAssemblyResolver();
            m_extensionPointTypeManager = extensionPointTypeManager;
            m_nodeBuilder = new XmlExtensionManagerNodeBuilder(m_extensionPointTypeManager);
        }

        #region IPluginLoader Member
        public void Load(string fileName, PluginLoadingYield loadingYield)
        {
            DefaultApplicationLog.AddEntry(
                string.Format(CultureInfo.InvariantCulture, "Loading plugin description '{0}' ...", fileName),
                MessageType.Debug);

            // Reset before parsing so that a plugin from an earlier call can never leak into this
            // load. OnPlugin sets it again before any callback reads it.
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

            // create a XML DOM instances
            XmlDocument xmlDocument = new XmlDocument();
            // XmlDocument.Load throws XmlException on malformed input before any plugin state is
            // touched. At that point m_currentPlugin is still null and nothing has been
            // registered.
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

            // search for Extension element (can be omitted, so no exception needed)
            ParseElements(pluginElement, "Extension", new OnElementDelegate(OnExtension));

            // The plugin is added after its resources and extension nodes are attached. An
            // exception thrown by any earlier callback leaves it unregistered, even though the
            // assembly paths and type libraries handled before that point stay registered.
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

            // Exactly one Plugin element is allowed anywhere in the document. A second one, even a
            // nested one, stops the load.
            if (nodeList.Count != 1)
            {
                throw new XmlException("plugin count violation");
            }

            XmlElement pluginElement = nodeList[0] as XmlElement;
            if (pluginElement == null)
            {
                throw new XmlException("xml element expected");
            }

            // OnPlugin must run before the requirement and element callbacks, because those
            // callbacks read m_currentPlugin.
            OnPlugin(pluginElement, fileName);

            return pluginElement;
        }

        /// <summary>
        /// Parse elements in xml document and invoke specified callback.
        /// </summary>
        /// <exception cref="XmlException">Thrown if a XML exception occured.</exception>
        private static void ParseElements(XmlElement xmlElement, string tagName, OnElementDelegate callback)
        {
            // GetElementsByTagName matches descendants at any depth, not only direct children.
            // Matching elements nested deeper under this element are therefore also passed to the
            // callback.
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
            // Only direct children are walked here, in document order. Nesting depth in the XML
            // becomes nesting depth in the extension tree, one level per recursive call.
            for (XmlNode currentNode = xmlElement.FirstChild; currentNode != null; currentNode = currentNode.NextSibling)
            {
                XmlElement node = currentNode as XmlElement;
                if (node != null)
                {
                    // build node
                    IExtensionManagerNodeEx currentTreeNode = m_nodeBuilder.CreateNode(node, parentNode, m_currentPlugin);
                    // The node is passed by ref, so AddNode may replace it with a node that
                    // already exists at that position. The recursion below must use the returned
                    // reference so that children attach to the node actually held in the tree.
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
            // Description is optional. GetAttribute returns an empty string when it is absent,
            // never null.
            plugin.Description = pluginElement.GetAttribute("description");
            plugin.Location = fileName;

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
            // Each missing path is recorded, not just the first one. This lets the caller report
            // every unresolved extension point from a single pass.
            if ((m_extensionManager.HasNode(extensionPointPath) == false))
            {
                // This format has no per-plugin usage attribute, so any missing extension point
                // marks the whole load as Required.
                loadingYield.Usage = PluginUse.Required;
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
            // A missing subdirs attribute means false. A value that bool.Parse does not accept,
            // anything other than "true" or "false" in any letter case, throws FormatException.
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
        /// Find a required attribute by local name.
        /// </summary>
        /// <param name="element">XML element to search attribute for.</param>
        /// <param name="localName">Local name of the attribute.</param>
        /// <returns>Value of the attribute.</returns>
        /// <exception cref="AttributeNotFoundException">Thrown, if a required attribute can not be found.</exception>
        private static string GetRequiredAttribute(XmlElement element, string localName)
        {
            // check, if element has attribute of name 'localName'
            if (element.HasAttribute(localName) == false)
            {
                // throw exception
                throw new AttributeNotFoundException(element, localName);
            }

            // Checking HasAttribute first separates a missing attribute, which throws, from an
            // attribute that is present but empty, which returns an empty string.
            return element.GetAttribute(localName);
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

            // Runs only after ParsePlugin, so m_currentPlugin is set by the time this is reached.
            m_currentPlugin.AddResource(resource);
        }

        /// <summary>
        /// Called when extensions found.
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
