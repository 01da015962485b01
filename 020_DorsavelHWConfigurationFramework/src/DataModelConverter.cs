/*
 * Provides static helpers that subclasses use to read and write the text of one node in an
 * XmlDocument. Each helper selects the node with an XPath expression. It then asks
 * XmlSupport.GetTextNode which text node to use. Both helpers check xPath before dataModel, and
 * both throw ConfigException when xPath matches no node. They never return null for a missing
 * node.
 */
using System;
using System.Xml;

namespace Dorsavel.HWConfiguration.Framework
{
   /// <summary>
   /// Base class for converting 1.0 bdm to 1.1
   /// </summary>
   public abstract class DataModelConverter
   {
      #region Constructor

      /// <summary>
      /// Creates a new data model converter.
      /// </summary>
      protected DataModelConverter()
      {
         // Nothing to do.
      }

      #endregion Constructor

      #region Methods

      /// <summary>
      /// Gets the value from conf xml by x path.
      /// </summary>
      /// <param name="dataModel">The xml.</param>
      /// <param name="xPath">The x path.</param>
      /// <returns>Value as string.</returns>
      protected static string GetValue(XmlDocument dataModel, string xPath)
      {
          string value = null;
          if (string.IsNullOrEmpty(xPath))
          {
              throw new ArgumentException(NlsSupporter.FormatString(OHIConfigFramework.StringNullOrEmpty, "xPath"));
          }
          if (dataModel == null)
          {
                throw new ArgumentNullException(NlsSupporter.FormatString(OHIConfigFramework.NullReferenceException, "dataModel"));
          }
          // Only the first node matching xPath is used; any further matches are ignored.
          XmlNode dataNode = dataModel.SelectSingleNode(xPath);
          if (dataNode != null)
          {
              XmlNode textNode;
              if (XmlSupport.GetTextNode(dataNode, out textNode))
              {
                  // A true result from GetTextNode that comes with no text node gives null, the
                  // same as a false result.
                  value = textNode != null ? textNode.InnerText : null;
              }
              else
              {
                  value = null;
              }
          }
          else
          {
              // A missing node is an error here, so callers can tell "no node" (exception) from
              // "node without text" (null).
              throw new ConfigException(NlsSupporter.FormatString(OHIConfigFramework.XPathNoMatchingNode, xPath));
          }
          return value;
      }

      /// <summary>
      /// Sets a value to xml.
      /// </summary>
      /// <param name="dataModel">The xml.</param>
      /// <param name="xPath">The x path.</param>
      /// <param name="value">The value.</param> 
      protected static void SetValue(XmlDocument dataModel, string xPath, string value)
      {
            if (string.IsNullOrEmpty(xPath))
          {
              throw new ArgumentException(NlsSupporter.FormatString(OHIConfigFramework.StringNullOrEmpty, "xPath"));
          }
           if (dataModel == null)
          {
                throw new ArgumentNullException(NlsSupporter.FormatString(OHIConfigFramework.NullReferenceException, "dataModel"));
          }
          XmlNode dataNode = dataModel.SelectSingleNode(xPath);
          if (dataNode != null)
          {
              XmlNode textNode;
              if (XmlSupport.GetTextNode(dataNode, out textNode))
              {
                  // GetTextNode reported true but gave no text node, so value goes into a new text
                  // node created from dataModel and appended to the matched node.
                  if (textNode == null)
                  {
                      textNode = dataModel.CreateTextNode(value);
                      dataNode.AppendChild(textNode);
                  }
                  else
                  {
                      textNode.InnerText = value;
                  }
              }
              else
              {
                  // When GetTextNode reports false, setting InnerText replaces all child nodes of
                  // the matched node with a single text node holding value.
                  dataNode.InnerText = value;
              }
          }
          else
          {
              throw new ConfigException(NlsSupporter.FormatString(OHIConfigFramework.XPathNoMatchingNode, xPath));
          }
      }

      #endregion Methods

   }
}
