using System;
using System.Xml;
using System.Collections.Generic;

namespace DORSAVEL.XCT.BLC.Model
{
   public class HwInfo : IHwInfo
   {
      /// <summary>
      /// The Magic String
      /// </summary>
      private string m_strNameField;

      /// <summary>
      /// The Magic Key
      /// </summary>
      private UInt32 m_iKeyField;

      /// <summary>
      /// the size of HWinfo
      /// </summary>
      private byte m_bySizeField;

      /// <summary>
      /// input radix
      /// </summary>
      private HwInfoRadix m_pInputRadixField;

      /// <summary>
      /// output radix
      /// </summary>
      private HwInfoRadix m_pOutputRadixField;

      /// <summary>
      /// Display mapping
      /// </summary>
      private IMessage[] m_pDisplayMappingField;

      /// <summary>
      /// Gets or sets the backing field for DisplayMapping
      /// </summary>
      /// <value>The display mapping.</value>
      public IMessage[] DisplayMapping
      {
         get { return this.m_pDisplayMappingField; }
         set { this.m_pDisplayMappingField = value; }
      }

      /// <summary>
      /// Gets or sets the backing field for InputRadix
      /// </summary>
      /// <value>The input radix.</value>
      public HwInfoRadix InputRadix
      {
         get { return this.m_pInputRadixField; }
         set { this.m_pInputRadixField = value; }
      }

      /// <summary>
      /// Gets or sets the backing field for Key
      /// </summary>
      /// <value>The key.</value>
      public UInt32 Key
      {
         get { return this.m_iKeyField; }
         set { this.m_iKeyField = value; }
      }

      /// <summary>
      /// Gets or sets the backing field for Name
      /// </summary>
      /// <value>The name.</value>
      public string Name
      {
         get { return this.m_strNameField; }
         set { this.m_strNameField = value; }
      }

      /// <summary>
      /// Gets or sets the backing field for OutputRadix
      /// </summary>
      /// <value>The output radix.</value>
      public HwInfoRadix OutputRadix
      {
         get { return this.m_pOutputRadixField; }
         set { this.m_pOutputRadixField = value; }
      }

      /// <summary>
      /// Gets or sets the backing field for Size
      /// </summary>
      /// <value>The size.</value>
      public byte Size
      {
         get { return this.m_bySizeField; }
         set { this.m_bySizeField = value; }
      }

      /// <summary>
      /// Key is decimal only. Size must be from 0 to 255, or byte.Parse throws. The radix names are
      /// matched case-sensitively against the HwInfoRadix members, and numeric text is also
      /// accepted by Enum.Parse. Elements that are not present leave their property unchanged.
      /// </summary>
      public void Load(XmlElement infoElement)
      {
         foreach (XmlNode child in infoElement.ChildNodes)
         {
            if (child.NodeType == XmlNodeType.Element)
            {
               string childname = ((XmlElement)child).Name;

               switch (childname)
               {
                  case "Name":
                     this.Name = child.InnerText;
                     break;

                  case "Key":
                     this.Key = uint.Parse(child.InnerText);
                     break;

                  case "Size":
                     this.Size = byte.Parse(child.InnerText);
                     break;

                  case "InputRadix":
                     this.InputRadix = (HwInfoRadix)Enum.Parse(typeof(HwInfoRadix), child.InnerText);
                     break;

                  case "OutputRadix":
                     this.OutputRadix = (HwInfoRadix)Enum.Parse(typeof(HwInfoRadix), child.InnerText);
                     break;

                  case "DisplayMapping":
                     LoadDisplayMappings(child as XmlElement);
                     break;
               }
            }
         }
      }

      /// <summary>
      /// Replaces the whole mapping array, not merging it. An empty element gives an empty array,
      /// not null. Children other than Message elements are skipped.
      /// </summary>
      private void LoadDisplayMappings(XmlElement mappingsElement)
      {
         var list = new List<IMessage>();
         foreach (XmlNode child in mappingsElement.ChildNodes)
         {
            if (child.NodeType != XmlNodeType.Element)
            {
               continue;
            }

            if (((XmlElement)child).Name != "Message")
            {
               continue;
            }

            IMessage dMapping = new Message();
            dMapping.Load(child as XmlElement);
            list.Add(dMapping);
         }

         this.DisplayMapping = list.ToArray();
      }
   }
}
