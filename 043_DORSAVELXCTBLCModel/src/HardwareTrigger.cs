using System;
using System.Collections.Generic;

using System.Xml;

namespace DORSAVEL.XCT.BLC.Model
{
   class HardwareTrigger : IHardwareTrigger
   {
      private List<IHardwareTriggerRestriction> restrictions = new List<IHardwareTriggerRestriction>();

      /// <summary>
      /// Hardware Trigger about availability data field
      /// </summary>
      private bool m_isAvailableField;

      /// <summary>
      /// Hardware Trigger maximum number of triggers data field
      /// </summary>
      private ushort m_maxLines;

      /// <summary>
      /// Gets or sets the backing field for IsAvailable
      /// </summary>
      public bool IsAvailable
      {
         get { return this.m_isAvailableField; }
         set { this.m_isAvailableField = value; }
      }

      /// <summary>
      /// Gets or sets the backing field for MaxLines
      /// </summary>
      public ushort MaxLines
      {
         get { return m_maxLines; }
         set { this.m_maxLines = value; }
      }

      /// <summary>
      /// Gets or sets the backing field for Restrictions
      /// </summary>
      public IList<IHardwareTriggerRestriction> Restrictions
      {
         get { return this.restrictions; }
      }

      /// <summary>
      /// Boolean.Parse accepts only "True" or "False" in any letter case, with surrounding
      /// whitespace allowed, and throws otherwise. MaxLines throws on a value above 65535.
      /// Restrictions are appended, so loading twice duplicates them.
      /// </summary>
      public void Load(XmlElement hardwareTriggerElement)
      {
         foreach (XmlNode child in hardwareTriggerElement.ChildNodes)
         {
            if (child.NodeType == XmlNodeType.Element)
            {
               string nodeName = child.Name;
               switch (nodeName)
               {
                  case "IsAvailable":
                     this.m_isAvailableField = Boolean.Parse(child.InnerText);
                     break;
                  case "MaxLines":
                     this.m_maxLines = Convert.ToUInt16(child.InnerText);
                     break;
                  case "Restrictions":
                     foreach (XmlNode restrictionnode in child.ChildNodes)
                     {
                        // Only children named exactly "Restriction" are used; any others are
                        // skipped.
                        if (restrictionnode.Name == "Restriction")
                        {
                           IHardwareTriggerRestriction htr = new HardwareTriggerRestriction();
                           htr.Load(restrictionnode as XmlElement);
                           restrictions.Add(htr);
                        }
                     }
                     break;
               }
            }
         }
      }
   }
}
