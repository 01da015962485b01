using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Solrolin.Framework.Core.ExceptionHandling;

namespace Solrolin.Framework.Core.Extensions
{
  /// <summary>
  /// This interface allows to navigate between nodes in the extension manager and to
  /// create extension instances assigned to the nodes.
  /// </summary>
  [Guid("0171787B-FD66-4028-B252-9D98CB976B0B")]
  public interface IExtensionManagerNode
  {
    /// <summary>
    /// Gets the name of the node.
    /// 
    /// An extension is named node within the extension manager tree storing context
    /// regarding to the intended purpose of the node. 
    /// </summary>
    /// <remarks>
    /// Notes to extension grouping:
    /// It is recommended to use the ExtensionPath as often as possible, since the name
    /// of a node might not be unique within the extension manager and cause problems.
    /// </remarks>
    string ExtensionName { get; }

    /// <summary>
    /// Gets the path that uniquely identifies the node in the entire ExtensionManager.
    /// 
    /// An extension is named node within the extension manager tree storing context
    /// regarding to the intended purpose of the node.
    /// </summary>
    string ExtensionPath { get; }

    /// <summary>
    /// Gets the plugin that originally defined this node.
    ///
    /// May be invalid in case the plugin itself defines the node.
    /// </summary>
    IPlugin Plugin { get; }

    /// <summary>
    /// Gets the parent node of the node in the ExtensionManager.
    /// </summary>
    IExtensionManagerNode Parent { get; }

    /// <summary>
    /// Gets the classfactory instance of the node.
    ///
    /// Only usable in extended APIs that need direct access to the class factory
    /// instance.
    /// 
    /// An extension is a tuple composed of the path of the node in the ExtensionManager
    /// and the class type: Solrolin.Samples.Extensions.ColumnViewBase
    /// The ClassFactory instance is valid if either the class type or the path is set.
    /// It is called ClassFactory because the ExtensionManager nodes also generate instances
    /// of the registered types if requested.
    /// 
    /// By default the type instance is created. There are several advanced ways indicating
    /// that the ExtensionManager.CreateInstance rather should return an instance of the following
    /// types:
    /// - <<a factory instance>>: the factory that is by default created is a singleton instance
    ///   of a DefaultClassFactory instance with the following properties:
    ///   If the node has no specified path - just the classs type - an instance of the
    ///   registered type is created. 
    ///   If the node has a path, the instance of a node as created in the ExtensionManager
    ///   is returned based on the ExtensionPath.
    ///   First come first served dictates that once a path is specified all subsequently nodes
    ///   with content information will be treated as if they were associated with the node named path.
    /// - <<a none singleton factory>>: implement this interface or derive from one of the available
    ///   implementations derived from this interface and associate this with a node upon loading
    ///   the extensions from disk to indicate.
    /// - <<a proxyfactory>>: raw access proxy factories are available on a per class basis.
    ///   Just associate the proxy class with the node upon loading in combination with the ClassType of the
    ///   proxied class. The ExtensionManager will change the instance creation.
    /// - <<a group requrest>>: via the ExtensionManager all nodes associated with a path
    ///   within an ExtensionPoint may be returned as a collection of nodes. This will be
    ///   instances of the node according to the node they identify and the NodeFactory as
    ///   explained above.
    /// </summary>
    IClassFactory ClassFactory { get; }

    /// <summary>Tests if the extension has a ClassFactory instance.</summary>
    bool HasClassFactory { get; }

    /// <summary>
    /// Tests if there are any registered sub nodes to the item.
    ///
    /// A node is only registered within this Container node if it has a node name
    /// set at registration time.
    /// </summary>
    bool HasSubNodes { get; }

    /// <summary>
    /// Resolves a path relative to this node.
    /// </summary>
    IExtensionManagerNode GetNode(string path);

    /// <summary>
    /// Checks for a path below this node.
    /// </summary>
    bool HasNode(string path);

    /// <summary>
    /// Gets an enumerator for all the registered sub nodes of an ExtensionManager node.
    ///
    /// This allows to add nodes during enumeration of the container item. This might not
    /// be picked up in the actual enumeration but will be listed after the enumeration is
    /// completed.
    /// </summary>
    Dictionary<string, IExtensionManagerNode>.Enumerator SubNodes { get; }

    /// <summary>
    /// Creates an instance of an extension.
    ///
    /// Can not be called if the node has a path due to possible different classfactories.
    /// Use the paramter version instead and specify either no or empty parameter array.
    /// </summary>
    /// <returns>A newly created instance based on the requested node.</returns>
    /// <exception cref="T:Solrolin.Framework.Core.ExceptionHandling.FrameworkException">Can not create instance if the node had no class.type</exception>
    object CreateInstance(ErrorPolicy errorPolicy);

    /// <summary>
    /// Variant that passes args to the node's factory.
    /// </summary>
    object CreateInstance(object[] args, ErrorPolicy errorPolicy);

    /// <summary>
    /// Creates an instance of an extension.
    ///
    /// This method will require a concatination of the form: node.path + path. If you fail to get an instance
    /// of an extension by this method it is possibly because there was no node within the extension
    /// manager that matches that concatination but may match the node.path only.
    ///
    /// Can not be called if the node has no path due to possible different classfactories.
    /// </summary>
    /// <param name="path">The final extension path that is being used to create the instance.</param>
    /// <returns>A newly created instance based on the requested node.</returns>
    /// <exception cref="T:Solrolin.Framework.Core.ExceptionHandling.FrameworkException">Can not create instance if the node has a path.</exception>
    object CreateInstance(string path, ErrorPolicy errorPolicy);

    /// <summary>
    /// Path-relative variant that also passes args.
    /// </summary>
    object CreateInstance(string path, object[] args, ErrorPolicy errorPolicy);

    /// <summary>Creates all child instances of an Container.</summary>
    /// <param name="parent">The parent instance of the children that may be passed as instance context.</param>
    /// <param name="creationPolicy">The depth of the instance creation.</param>
    /// <param name="createdCallback">
    /// A callback that is called after an instance of an child item has been
    /// created.
    /// </param>
    /// <remarks>
    /// The node identifies a specific instance of an Container if one of the following conditions are met.
    /// * The node has a path and a subtree of nodes exists that has sub instances able to be created.
    /// </remarks>
    /// <exception cref="T:Solrolin.Framework.Core.ExceptionHandling.FrameworkException">If a sub instance can not be created because of an already created instance.</exception>
    void CreateInstances(object parent, CreationPolicy creationPolicy, InstanceCreatedCallback createdCallback);

    /// <summary>Creates all child instances of an Container.</summary>
    /// <param name="parent">The parent instance of the children that may be passed as instance context.</param>
    /// <param name="creationPolicy">The depth of the instance creation.</param>
    /// <param name="createdCallback">
    /// A callback that is called after an instance of an child item has been
    /// created.
    /// </param>
    /// <param name="errorPolicy">Policy if an error occurs</param>
    /// <remarks>
    /// The node identifies a specific instance of an Container if one of the following conditions are met.
    /// * The node has a path and a subtree of nodes exists that has sub instances able to be created.
    /// </remarks>
    /// <exception cref="T:Solrolin.Framework.Core.ExceptionHandling.FrameworkException">If a sub instance can not be created because of an already created instance.</exception>
    void CreateInstances(object parent, CreationPolicy creationPolicy, InstanceCreatedCallback createdCallback, ErrorPolicy errorPolicy);

    /// <summary>
    /// Creates all child instances of an Container but filterd by a specified callback mechanism.
    /// </summary>
    /// <param name="parent">The parent instance of the children that may be passed as instance context.</param>
    /// <param name="creationPolicy">The depth of the instance creation.</param>
    /// <param name="createdCallback">
    /// A callback that is called after an instance of an child item has been
    /// created.
    /// </param>
    /// <param name="filterCallback">
    /// A callback that filters node that should be created. If false is returned
    /// an instance og the node will not be created.
    /// </param>
    /// <remarks>
    /// The node identifies a specific instance of an Container if one of the following conditions are met.
    /// * The node has a path and a subtree of nodes exists that has sub instances able to be created.
    /// </remarks>
    /// <exception cref="T:Solrolin.Framework.Core.ExceptionHandling.FrameworkException">If a sub instance can not be created because of an already created instance.</exception>
    void CreateInstances(object parent, CreationPolicy creationPolicy, InstanceCreatedCallback createdCallback, FactoryFilterCallback filterCallback);
  }
}
