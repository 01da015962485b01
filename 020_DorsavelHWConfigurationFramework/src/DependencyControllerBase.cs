using System;
using System.Xml;
using E = Dorsavel.HWConfiguration.Framework;

namespace Dorsavel.HWConfiguration.Framework
{
   /// <summary>
   /// This abstract class provides an base implementation of the <see cref="Dorsavel.HWConfiguration.Framework.IDependencyController"/> interface.
   /// </summary>
   public abstract class DependencyControllerBase : IDependencyController
   {
      private String _lastErrorMessage;
      private IHWItem _initializer;

      /// <summary>
      /// Abstract function for checking the data model for invalid properties/targets and to set defaults.
      /// </summary>
      /// <param name="dataModelXml"> Current unsaved configuration data in xml </param>
      /// <param name="xPath"> The xPath to the value to be checked </param>
      /// <param name="oldValue"> The old value of the above. Might be useful for some checks </param>
      /// <param name="suggestedChanges">Proposed changes to data model if the new value is a not valid</param>
      /// <param name="visMediator">Interface for visualiztion functions </param>
      /// <returns>True if data model is ok and no dialogs are necessary, False if a dialog is needed</returns>
      [CodeTagging_StrangeValidationConcept]
      public abstract Boolean CheckValue(String dataModelXml, String xPath, String oldValue, ref  ISuggestChanges suggestedChanges, ref IVisualizationMediator visMediator);

      /// <summary>
      /// Abstract function for checking the data model for invalid properties/targets and to set defaults.
      /// </summary>
      /// <param name="dataModelXml">Current unsaved configuration data in xml</param>
      /// <param name="suggestedChanges">Proposed changes to data model if the new value is a not valid</param>
      /// <param name="visMediator">Interface for visualiztion functions </param>
      /// <returns>True if data model is ok and no dialogs are necessary, False if a dialog is needed</returns>
      public abstract Boolean CheckDataModel(String dataModelXml, ref  ISuggestChanges suggestedChanges, ref IVisualizationMediator visMediator);

      /// <summary>
      /// Default constructor for <see cref="Dorsavel.HWConfiguration.Framework.DependencyControllerBase"/>
      /// </summary>
      protected DependencyControllerBase(IHWItem initializer)
      {
         // The initializer is fixed at construction and is exposed read-only through Initializer.
         _initializer = initializer;
      }

      /// <summary>
      /// The last error that happened due to xml readout
      /// </summary>
      public String LastErrorMessage
      {
         get
         {
            return _lastErrorMessage;
         }
         set
         {
            _lastErrorMessage = value;
         }
      }

      /// <summary>
      /// <see cref="Dorsavel.HWConfiguration.Framework.IDependencyController"/>
      /// </summary>
      public IHWItem Initializer
      {
         get
         {
            return _initializer;
         }
      }

      /// <summary>
      /// Retrieves text value stored in <c>xPath</c> from <c>dataModel</c>.
      /// </summary>
      /// <param name="dataModel">An <c>XmlDocument</c> instance containing configuration data.</param>
      /// <param name="xPath">An <c>XPath</c> expression pointing to a node or element node in <c>dataModel</c>.</param>
      /// <param name="value">An out parameter, containing the value of the element node or the inner text of the single child node below <c>xPath</c>. The value is <c>null</c> if no value is found.</param>
      /// <returns>Returns <c>true</c> if value could be retrieved, <c>false</c> otherwise.</returns>
      protected Boolean GetValue(XmlDocument dataModel,  String xPath, out String value)
      {
         // Whenever this method returns, it returns true; every failure is reported by throwing
         // instead.
         Boolean retVal = false;
         value = null;
         // The argument checks do not touch LastErrorMessage, so it keeps whatever value it had
         // before.
         if (string.IsNullOrEmpty(xPath))
         {
             throw new ArgumentException(NlsSupporter.FormatString(OHIConfigFramework.StringNullOrEmpty, "xPath"));
         }
         if (dataModel == null)
         {
             throw new ArgumentNullException(NlsSupporter.FormatString(OHIConfigFramework.NullReferenceException, "dataModel"));
         }
         // Only the first node that matches is read.
         XmlNode dataNode = dataModel.SelectSingleNode(xPath);
         if (dataNode != null)
         {
             XmlNode textNode;
             if (XmlSupport.GetTextNode(dataNode, out textNode))
             {
                 value = textNode != null ? textNode.InnerText : null;
                 retVal = true;
             }
             else
             {
                 // A node that exists but has no text still counts as success, with value left
                 // null.
                 value = null;
                 retVal = true;
             }
         }
         else
         {
             // The message is stored before the throw, so LastErrorMessage still holds the reason
             // after the exception has been caught.
             _lastErrorMessage = NlsSupporter.FormatString(OHIConfigFramework.XPathNoMatchingNode, xPath);
             throw new ConfigException(_lastErrorMessage);
         }
         return retVal;
      }
   }
}
