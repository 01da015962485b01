using System.Collections.Generic;

using System.Xml;

namespace DORSAVEL.XCT.BLC.Model
{
   /// <summary>
   /// Holds the overlay handle numbering and the emulation and target flash ranges that can be
   /// swapped. The range lists are created once and only ever added to, so each Load call appends
   /// to what is already there.
   /// </summary>
   public class FlashRangeSpecificModelHandle : IFlashRangeSpecificModelHandle
   {
      #region IFlashRangeSpecificModelHandleDefault Members

      /// <summary>
      /// Member to save the Count of overlay handles that can be used to map ECU memory to EMU RAM
      /// </summary>
      private uint m_Count;
      /// <summary>
      /// Member to save the EMU memory ranges that can be replaced
      /// </summary>
      private List<IMemoryRange> m_emuRanges;
      /// <summary>
      /// Member to save the flash memory ranges that can be replaced
      /// </summary>
      private List<IMemoryRange> m_targetRanges;
      /// <summary>
      /// Member to save the start index of the overlay handles.
      /// </summary>
      private uint m_StartIndex;

      public FlashRangeSpecificModelHandle()
      {
         m_emuRanges = new List<IMemoryRange>();
         m_targetRanges = new List<IMemoryRange>();
      }

      public uint Count
      {
         get { return m_Count; }
         set
         {
            if (m_Count != value)
            {
               m_Count = value;
            }
         }
      }

      public IList<IMemoryRange> EmuRanges
      {
         get { return m_emuRanges; }
      }

      public uint StartIndex
      {
         get { return m_StartIndex; }
         set
         {
            if (m_StartIndex != value)
            {
               m_StartIndex = value;
            }
         }
      }

      public IList<IMemoryRange> TargetRanges
      {
         get { return m_targetRanges; }
      }

      /// <summary>
      /// Fills only the address and size of the given range from its element children. A child that
      /// is missing leaves that value as it was. Values must be plain decimal, because uint.Parse
      /// does not accept a "0x" prefix and throws on text that is not a number.
      /// </summary>
      protected void ParseMemoryRange(IMemoryRange m, XmlElement rangeNode)
      {
         foreach (XmlNode range_child in rangeNode.ChildNodes)
         {
            if (range_child.NodeType == XmlNodeType.Element)
            {
               string rngName = ((XmlElement)range_child).Name;
               switch (rngName)
               {
                  case "StartAddress":
                     m.Address = uint.Parse(range_child.InnerText);
                     break;
                  case "Size":
                     m.Size = uint.Parse(range_child.InnerText);
                     break;

               }
            }
         }
      }

      #endregion
   }
}
