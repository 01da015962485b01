/*
 * Holds one key/value pair read from an XML element whose Key and Value children supply the text.
 * Load visits every child node, so a repeated Key or Value overwrites the earlier one, and a
 * missing one leaves the property unchanged.
 */
using System.Xml;

namespace DORSAVEL.XCT.BLC.Model
{
   public class HardwareFeature : IHardwareFeature
   {
      private string key;
      private string val;

      public string Key
      {
         get
         {
            return key;
         }
         set
         {
            key = value;
         }
      }

      public string Value
      {
         get
         {
            return val;
         }
         set
         {
            val = value;
         }
      }

      public void Load(XmlElement element)
      {
         foreach (XmlNode childNode in element.ChildNodes)
         {
            string childName = childNode.Name;
            switch (childName)
            {
               case "Key":
                  Key = childNode.InnerText;
                  break;
               case "Value":
                  Value = childNode.InnerText;
                  break;
            }
         }
      }
   }
}
