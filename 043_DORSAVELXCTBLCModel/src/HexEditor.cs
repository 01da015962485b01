using System;
using System.Xml;

namespace DORSAVEL.XCT.BLC.Model
{
   public class HexEditor : IHexEditor
   {
      /// <summary>
      /// Indicator if Hex editor is available
      /// </summary>
      private bool isAvailableField;

      /// <summary>
      /// Hex editor Address
      /// </summary>
      private IAddress addressField;

      /// <summary>
      /// Hex editor Page
      /// </summary>
      private IPage pageField;

      /// <summary>
      /// Indicator if memory modification is available in the Hex editor
      /// </summary>
      private bool isModifyMemoryAvailableField;

      /// <summary>
      /// Gets or sets the backing field for IsAvailable
      /// </summary>
      public bool IsAvailable
      {
         get { return this.isAvailableField; }
         set { this.isAvailableField = value; }
      }

      /// <summary>
      /// Gets or sets the backing field for Address
      /// </summary>
      public IAddress Address
      {
         get { return this.addressField; }
         set { this.addressField = value; }
      }

      /// <summary>
      /// Gets or sets the backing field for Page
      /// </summary>
      public IPage Page
      {
         get { return this.pageField; }
         set { this.pageField = value; }
      }

      /// <summary>
      /// Gets or sets the backing field for IsModifyMemoryAvailable
      /// </summary>
      public bool IsModifyMemoryAvailable
      {
         get { return this.isModifyMemoryAvailableField; }
         set { this.isModifyMemoryAvailableField = value; }
      }

      public bool IsCopyFlashAvailable { get; set; }

      /// <summary>
      /// Address and Page are replaced by new objects only when their elements are present.
      /// Otherwise they keep their previous value, which is null on a new instance. The flags are
      /// parsed with Boolean.Parse and throw on text other than true or false.
      /// </summary>
      public void Load(XmlElement pHexEditorElement)
      {
         foreach (XmlNode nodeHexEditor in pHexEditorElement.ChildNodes)
         {
            if (nodeHexEditor.NodeType == XmlNodeType.Element)
            {
               string pElementHexEditor;
               pElementHexEditor = ((XmlElement)nodeHexEditor).Name;

               switch (pElementHexEditor)
               {
                  case "IsAvailable":
                     this.IsAvailable = Boolean.Parse(nodeHexEditor.InnerText);
                     break;

                  case "Address":
                     IAddress addr = new Address();
                     addr.Load(nodeHexEditor as XmlElement);
                     this.Address = addr;
                     break;

                  case "Page":
                     Page pg = new Page();
                     pg.Load(nodeHexEditor as XmlElement);
                     this.Page = pg;
                     break;

                  case "IsCopyFlashAvailable":
                     this.IsCopyFlashAvailable = Boolean.Parse(nodeHexEditor.InnerText);
                     break;

                  case "IsModifyMemoryAvailable":
                     this.IsModifyMemoryAvailable = Boolean.Parse(nodeHexEditor.InnerText);
                     break;
               }
            }
         }
      }
   }
}
