/*
 * Reads the flash-range-specific overlay settings from an XML element into two read-only
 * controller counts. Load walks only the element children and matches them by exact name. It
 * ignores any other element, so a count whose element is absent stays 0.
 */
using System.Xml;

namespace DORSAVEL.XCT.BLC.Model
{
   public class FlashRangeSpecificSettings : IFlashRangeSpecificSettings
   {
      #region     IFlashRangeSpecificSettings members
      private uint _numClusterControllersSupported;
      public uint NumClusterControllersSupported
      {
         get
         {
            return _numClusterControllersSupported;
         }
      }

      private uint _numGlobalControllersSupported;
      public uint NumGlobalControllersSupported
      {
         get
         {
            return _numGlobalControllersSupported;
         }
      }
      #endregion

      public void Load(XmlElement flashSettingsElement)
      {
         foreach (XmlNode childNode in flashSettingsElement.ChildNodes)
         {
            if (childNode.NodeType == XmlNodeType.Element)
            {
               string elementName = ((XmlElement)childNode).Name;

               switch (elementName)
               {
                  case "NumClusterOverlayControllers":
                     // uint.Parse throws on empty, negative or non-numeric text such as a 0x
                     // prefix, and the exception ends the rest of Load. A repeated element
                     // overwrites the earlier value.
                     _numClusterControllersSupported = uint.Parse(childNode.InnerText);
                     break;

                  case "NumGlobalOverlayControllers":
                     _numGlobalControllersSupported = uint.Parse(childNode.InnerText);
                     break;
               }
            }
         }
      }
   }
}
