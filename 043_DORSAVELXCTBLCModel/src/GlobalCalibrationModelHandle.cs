/*
 * Fills a flash-range model handle from a global overlay XML element: handle start index and
 * count, minimum and maximum page size, and two lists of memory ranges. Load dispatches on each
 * child element's name. For the two range lists it creates one MemoryRange per element child, lets
 * the base class ParseMemoryRange fill it, and appends it to the base class list.
 */
using System.Xml;

namespace DORSAVEL.XCT.BLC.Model
{
   /// <summary>
   /// Specializes the base class <see cref="FlashRangeSpecificModelHandle"/>
   /// </summary>
   internal class GlobalCalibrationModelHandle : FlashRangeSpecificModelHandle, IGlobalCalibrationModelHandle
   {
      public GlobalCalibrationModelHandle()
      {
      }

      public ulong MaxPageSize
      {
         get
         {
            return m_MaxPageSize;
         }
         set
         {
            m_MaxPageSize = value;
         }
      }

      public ulong MinPageSize
      {
         get
         {
            return m_MinPageSize;
         }
         set
         {
            m_MinPageSize = value;
         }
      }

      private ulong m_MinPageSize;
      private ulong m_MaxPageSize;

      /// <summary>
      /// Ranges are appended, never replaced, so calling Load twice on one instance or giving two
      /// EmulationRanges elements accumulates entries. Scalar values are overwritten by the last
      /// matching element.
      /// </summary>
      public void Load(XmlElement pClusterOverlayElement)
      {
         foreach (XmlNode GOvCoverlayNode in pClusterOverlayElement.ChildNodes)
         {
            if (GOvCoverlayNode.NodeType == XmlNodeType.Element)
            {
               string ovrElName = ((XmlElement)GOvCoverlayNode).Name;
               switch (ovrElName)
               {
                  case "HandleStartIndex":
                     // Values go through the properties into the base class fields. uint.Parse
                     // throws on non-decimal text and stops the load.
                     StartIndex = uint.Parse(GOvCoverlayNode.InnerText);
                     break;

                  case "HandleCount":
                     Count = uint.Parse(GOvCoverlayNode.InnerText);
                     break;

                  case "HandleMinPageSize":
                     MinPageSize = ulong.Parse(GOvCoverlayNode.InnerText);
                     break;

                  case "HandleMaxPageSize":
                     MaxPageSize = uint.Parse(GOvCoverlayNode.InnerText);
                     break;

                  case "EmulationRanges":
                     {
                        foreach (XmlNode rangeNode in GOvCoverlayNode.ChildNodes)
                           if (rangeNode.NodeType == XmlNodeType.Element)
                           {
                              // Comments and whitespace nodes are skipped. A range element lacking
                              // StartAddress or Size keeps that value as MemoryRange was created.
                              IMemoryRange m = new MemoryRange();
                              ParseMemoryRange(m, rangeNode as XmlElement);
                              EmuRanges.Add(m);
                           }
                     }
                     break;

                  case "TargetFlashRanges":
                     {
                        foreach (XmlNode rangeNode in GOvCoverlayNode.ChildNodes)
                           if (rangeNode.NodeType == XmlNodeType.Element)
                           {
                              IMemoryRange m = new MemoryRange();
                              ParseMemoryRange(m, rangeNode as XmlElement);
                              TargetRanges.Add(m);
                           }
                        break;
                     }
               }
            }
         }
      }
   }

}
