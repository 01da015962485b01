using System;
using System.IO.IsolatedStorage;
using System.Xml;
using System.IO; // file streams
using System.Text; // encoding from byte
using System.Reflection;
using System.Security;

namespace Dorsavel.Base.Shared
{
   public sealed class IsolatedXmlDocument : XmlDocument, IDisposable
   {
      private XmlElement _root;
      private XmlElement _thisAsyElem;
      private bool _bOpen;
      private IsolatedStorageFile _isoDir;
      private IsolatedStorageFileStream _isoFile;
      private readonly XmlNamespaceManager _nsmgr;

      /// <summary>
      /// The document layout is a root element named after the parent assembly with its version,
      /// holding one child element named after this assembly; plugin nodes go under that child.
      /// </summary>
      public IsolatedXmlDocument(Assembly parentAssembly)
         : base()
      {
         XmlResolver = null;
         char[] sepVer = new char[] { ',', '=' };

         String[] myTags = parentAssembly.FullName.Split(sepVer);
         _root = CreateElement(myTags[0]);
         _root.SetAttribute(@"Version", myTags[2]);

         string str = System.Text.Encoding.UTF8.BodyName;
         XmlDeclaration xdec = this.CreateXmlDeclaration(@"1.0", str, "");

         AppendChild(_root);
         // The declaration is inserted before the root after the root is appended, so it ends up
         // as the first node of the document.
         InsertBefore(xdec, _root);
         _nsmgr = new XmlNamespaceManager(NameTable);

         myTags = Assembly.GetExecutingAssembly().FullName.Split(sepVer);
         _thisAsyElem = CreateElement(myTags[0]);
         _thisAsyElem.SetAttribute(@"Version", myTags[2]);
         _root.AppendChild(_thisAsyElem);
      }

      /// <summary>
      /// Any earlier stream is closed first, so one document holds at most one open isolated file
      /// at a time.
      /// </summary>
      private bool DoIsolatedStream(bool bCreating, string fileName)
      {
         IsoClose();

         _isoDir = IsolatedStorageFile.GetUserStoreForAssembly();

         FileMode fm = bCreating ? FileMode.Create : FileMode.Open;
         // In open mode a missing file returns false without creating a file; create mode
         // truncates or creates the file.
         if (false == bCreating && false == _isoDir.FileExists(fileName))
         {
            return _bOpen;
         }
         try
         {
            _isoFile = new IsolatedStorageFileStream(fileName, fm, FileAccess.ReadWrite, _isoDir);
            _bOpen = true;
         }
         catch (PathTooLongException pe)
         {
            Logger.LogError("Isolated storage path is too long: " + fileName);
            Logger.LogException(pe);
         }
         catch (ArgumentNullException ae)
         {
            Logger.LogException(ae);
         }
         catch (ArgumentException ae)
         {
            Logger.LogException(ae);
         }
         catch (FileNotFoundException fe)
         {
            string error = "Failed to find file " + fileName;
            Logger.Write(LogCategory.TraceClass, fe, error);
         }
         catch (IsolatedStorageException ise)
         {
            Logger.LogException(ise);
         }

         // Returns false when an exception was logged, because _bOpen stays false after IsoClose.
         return _bOpen;
      }

      /// <summary>
      /// This does nothing unless a stream was opened, so the store obtained in DoIsolatedStream is
      /// only closed when the open succeeded.
      /// </summary>
      private void IsoClose()
      {
         if (!_bOpen)
         {
            return;
         }
         if (_isoFile != null)
         {
            _isoFile.Close();
         }
         if (_isoDir != null)
         {
            _isoDir.Close();
         }
         _bOpen = false;
      }

      /// <summary>
      /// Ensure that the file name has an extension.
      /// </summary>
      /// <remarks>
      /// Only ".xml" extensions are appended (as we are serializing xml docs) although 
      /// is it the users responsibility to avoid clashes and suffix their own mess esp 
      /// when using the "old-style" methods.
      /// </remarks>
      private static string SanitizeFilename(string inputFileName)
      {
         // A null or empty name becomes the bare name ".xml", so such calls all share one file.
         if (string.IsNullOrEmpty(inputFileName))
         {
            return ".xml";
         }
         // The check is case-sensitive: "a.XML" becomes "a.XML.xml".
         if (inputFileName.EndsWith(".xml"))
         {
            return inputFileName;
         }
         return inputFileName + ".xml";
      }

      /// <summary>
      /// Method that creates a component XmlNode..
      /// </summary>
      /// <param name="pluginName">name of the component</param>
      /// <param name="nodeName">name of XmlNode that is added under the component element subnode. Must not be null or empty</param>
      /// <returns></returns>
      public XmlNode CreatePluginNode(string pluginName, string nodeName)
      {
         // The plugin name serves as both the prefix and the last segment of the namespace URI;
         // Fetch and RemoveExistingPlugin build the same pair to find the node again.
         string CompleteTag = pluginName + ":" + nodeName;
         string CompleteNameSpace = @"http://www.vendor.example/" + pluginName;
         return CreateNode("element", CompleteTag, CompleteNameSpace);
      }

      public void AppendPluginNode(XmlNode node)
      {
         _thisAsyElem.AppendChild(node);
      }

      public XmlNode Fetch(string pluginName, string tagName)
      {
         // Returns null unless a file is currently open, even when nodes were appended in memory.
         if (false == _bOpen)
         {
            return null;
         }
         string nSpace =  @"http://www.vendor.example/" + pluginName;
         string tag = pluginName + ":" + tagName;
         // The prefix has to be registered before the XPath query, or the prefixed name cannot be
         // resolved.
         _nsmgr.AddNamespace(pluginName, nSpace);
         try
         {
            return _thisAsyElem.SelectSingleNode(tag, _nsmgr);
         }
         catch (System.Xml.XPath.XPathException e)
         {
            Logger.LogException(e);
            return null;
         }
      }

      /// <summary>
      /// Call to remove the children of the component. 
      /// This method is useful to remove "information only" needed for 
      /// the current session.
      /// </summary>
      /// <remarks>Note that this wont remove the actual element of the component, nor the 
      /// namespace of it. Use <see cref="RemoveExistingPlugin"/> to remove the entire component element.</remarks>
      public void RemoveChildNodes()
      {
         if (_thisAsyElem != null)
         {
            _thisAsyElem.RemoveAll();
            // Clearing the children also closes the isolated file, so later Fetch calls return
            // null until Open is called again.
            IsoClose();
         }
      }

      public override void Save(string fName)
      {
         string fileName = SanitizeFilename(fName);
         if (DoIsolatedStream(true, fileName))
         {
            // Save writes the document and then removes the plugin nodes from memory, so the
            // instance is empty after a successful save.
            PreserveWhitespace = false;
            Save(_isoFile);
            RemoveChildNodes();
         }
      }

      public void Close()
      {
         IsoClose();
         if (_thisAsyElem != null)
         {
            _thisAsyElem.RemoveAll();
         }
      }

      public bool Open(string fileName)
      {
         string sanitizedFileName = SanitizeFilename(fileName);
         if (DoIsolatedStream(false, sanitizedFileName))
         {
            // Existing in-memory content is discarded only after the file has been opened; a
            // failed open leaves the document untouched.
            this.RemoveAll();
            try
            {
               char[] sepVer = new char[] { ',', '=' };
               Load(_isoFile);
               _root = this.DocumentElement;
               String[] myTags = Assembly.GetExecutingAssembly().FullName.Split(sepVer);
               // A file without an element named after this assembly is treated as not opened: the
               // stream is closed and false is returned.
               _thisAsyElem = (XmlElement)_root.SelectSingleNode(myTags[0]);
               if (null == _thisAsyElem)
               {
                  IsoClose();
               }
               else
               {
                  _bOpen = true;
               }
            }
            catch (XmlException)
            {
               IsoClose();
               // Malformed XML closes the stream and rethrows, so callers must handle XmlException
               // from Open.
               throw;
            }
         }
         return _bOpen;
      }

      public void RemoveExistingPlugin(string pluginName, string nodeName)
      {
         char[] sepVer = new char[] { ',', '=' };
         String[] myTags = System.Reflection.Assembly.GetExecutingAssembly().FullName.Split(sepVer);
         // Unlike Fetch, this works on the in-memory document whether or not a file is open.
         XmlNode childNode = DocumentElement.SelectSingleNode(myTags[0]);
         if (childNode != null)
         {
            string cv = @"http://www.vendor.example/" + pluginName;
            string cp = pluginName + ":" + nodeName;
            _nsmgr.AddNamespace(pluginName, cv);

            try
            {
               XmlNode n = childNode.SelectSingleNode(cp, _nsmgr);
               if (n != null)
               {
                  childNode.RemoveChild(n);
               }
            }
            catch (System.Xml.XPath.XPathException e)
            {
               Logger.LogException(e);
            }
         }
      }

      /// <summary>
      /// Deletes the whole isolated storage of the assembly.
      /// </summary>
      /// <returns></returns>
      public static bool DeleteStorage()
      {
         IsolatedStorageFile storage = IsolatedStorageFile.GetUserStoreForAssembly();
         try
         {
            storage.Remove();
            return true;
         }
         catch (IsolatedStorageException ise)
         {
            Logger.LogException(ise);
         }
         return false;
      }

      /// <summary>
      /// Dispose of the resources associated with the isolated storage.
      /// </summary>
      /// <remarks>Do not call this member before <see cref="Save(string)"/>. You will loose your data otherwise.</remarks>
      public void Dispose()
      {
         if (_isoFile != null)
         {
            _isoFile.Close();
         }
         _isoFile = null;
         if (_isoDir != null)
         {
            _isoDir.Dispose();
            _isoDir = null;
         }
      }

      #region Static methods
      /// <summary>
      /// Creates a new <see cref="IsolatedXmlDocument"/> instance.
      /// </summary>
      /// <returns>A new instance of <see cref="IsolatedXmlDocument"/>.</returns>
      public static IsolatedXmlDocument CreateIsolatedXmlDocument()
      {
         IsolatedXmlDocument xDoc = new IsolatedXmlDocument(Assembly.GetExecutingAssembly());
         return xDoc;
      }

      /// <summary>
      /// Loads an existing instance of <see cref="IsolatedXmlDocument"/> by its name.
      /// </summary>
      /// <param name="documentName">The name of the <see cref="IsolatedXmlDocument"/> to open.</param>
      /// <returns>An instance of <see cref="IsolatedXmlDocument"/> or <code>null</code> if not found.</returns>
      public static IsolatedXmlDocument LoadIsolatedXmlDocument(string documentName)
      {
         IsolatedXmlDocument xDoc = new IsolatedXmlDocument(Assembly.GetExecutingAssembly());
         // The document is built before the name is checked, so an empty name throws after
         // construction.
         if (string.IsNullOrEmpty(documentName))
         {
            throw new ArgumentException("A null document name was specified.", "documentName");
         }
         if (xDoc.Open(documentName))
         {
            return xDoc;
         }
         return null;
      }

      /// <summary>
      /// Creates a new <see cref="XmlNode"/> based on the provided parameters.
      /// </summary>
      /// <param name="xDoc">The <see cref="IsolatedXmlDocument"/> the create the node from.</param>
      /// <param name="componentName">The component/assembly name that is part of the new node.</param>
      /// <param name="nodeName">The name of the new node.</param>
      /// <returns>A new XmlNode or null if an error occurred.</returns>
      public static XmlNode CreateIsolatedXmlNode(IsolatedXmlDocument xDoc, string componentName, string nodeName)
      {
         if (xDoc == null)
         {
            throw new ArgumentNullException("xDoc");
         }
         if(string.IsNullOrEmpty(componentName))
         {
            throw new ArgumentException("An empty argument was passed.", "componentName");
         }
         if (string.IsNullOrEmpty(nodeName))
         {
            throw new ArgumentException("An empty argument was passed.", "nodeName");
         }
         try
         {
            return xDoc.CreatePluginNode(componentName, nodeName);
         }
         catch (ArgumentException ae)
         {
            Logger.LogException(ae);
            return null;
         }
         catch (Exception e)
         {
            Logger.LogException(e);
            return null;
         }
      }

      /// <summary>
      /// Loads an <see cref="XmlNode"/> from an open <see cref="IsolatedXmlDocument"/>.
      /// </summary>
      /// <param name="xDoc">The <see cref="IsolatedXmlDocument"/> to load the <see cref="XmlNode"/> from.</param>
      /// <param name="componentName">The component name the node belongs to.</param>
      /// <param name="nodeName">The name of the node.</param>
      /// <returns>An instance of <see cref="XmlNode"/> and <code>null</code> if not found.</returns>
      public static XmlNode LoadIsolatedXmlNode(IsolatedXmlDocument xDoc, string componentName, string nodeName)
      {
         if (xDoc == null)
         {
            throw new ArgumentNullException("xDoc");
         }
         if (string.IsNullOrEmpty(componentName))
         {
            throw new ArgumentException("An empty argument was passed.", "componentName");
         }
         if (string.IsNullOrEmpty(nodeName))
         {
            throw new ArgumentException("An empty argument was passed.", "nodeName");
         }
         // The result is null both when the node is missing and when no file is open.
         XmlNode node = xDoc.Fetch(componentName, nodeName);
         if (node != null)
         {
            return node;
         }
         return null;
      }

      /// <summary>
      /// Removes the file under isolated storage.
      /// </summary>
      /// <param name="storageName">The filename that should be removed. The <see cref="IsolatedStorageFile"/> for the current domain will be used.</param>
      /// <returns>True if the file was deleted, false otherwise.</returns>
      public static bool Remove(string storageName)
      {
         using (IsolatedStorageFile storage = IsolatedStorageFile.GetUserStoreForAssembly())
         {
            return Remove(storageName, storage);
         }
      }

      /// <summary>
      /// Removes a file under isolated storage with the specified scope.
      /// </summary>
      /// <param name="storageName">The name of the file to remove.</param>
      /// <param name="storage">The <see cref="IsolatedStorageFile"/> where the storageName should reside.</param>
      /// <returns>True if the file was deleted, false otherwise.</returns>
      public static bool Remove(string storageName, IsolatedStorageFile storage)
      {
         // Whitespace names are rejected here, although SanitizeFilename alone would map an empty
         // name to ".xml".
         if (string.IsNullOrWhiteSpace(storageName))
         {
            throw new ArgumentException("Value cannot be null or whitespace.", "storageName");
         }
         try
         {
            string fileName = SanitizeFilename(storageName);
            if (storage.FileExists(fileName))
            {
               storage.DeleteFile(fileName);
               return true;
            }
         }
         catch (IsolatedStorageException ise)
         {
            Logger.LogException(ise);
         }
         return false;
      }
      #endregion
   }
}
