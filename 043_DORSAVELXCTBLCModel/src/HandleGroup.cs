/*
 * Reads the lower and upper handle ranges and sizes of a handle group from the child nodes of a
 * configuration node, accepting each name with or without the tns: prefix. The values are
 * read-only from outside and change only through Load.
 */
using System;
using System.Xml;
using FunctionLibrary;


namespace DORSAVEL.XCT.BLC.Model
{
   public class HandleGroup : IHandleGroup
   {
      private UInt64 lowerHandleRange;
      private UInt64 lowerHandleSize;
      private UInt64 upperHandleRange;
      private UInt64 upperHandleSize;

      public UInt64 LowerHandleRange
      {
         get { return lowerHandleRange; }
      }

      public UInt64 LowerHandleSize
      {
         get { return lowerHandleSize; }
      }

      public UInt64 UpperHandleRange
      {
         get { return upperHandleRange; }
      }

      public UInt64 UpperHandleSize
      {
         get { return upperHandleSize; }
      }

      #region Loaded from config

      internal void Load(XmlNode node)
      {
         foreach (XmlNode childNode in node)
         {
            string nodeName = childNode.Name;
            UInt64 nodeValue;
            // nodeValue holds whatever TryGetULongValue assigns, since its return value is not
            // checked. It is computed for every child, including ones that match none of the four
            // names below.
            Converters.TryGetULongValue(childNode.InnerText, out nodeValue);

            if (nodeName == "tns:HandleRange_Lower"
               || nodeName == "HandleRange_Lower")
            {
               this.lowerHandleRange = nodeValue;
            }
            else if (nodeName == "tns:HandleRange_Upper"
               || nodeName == "HandleRange_Upper")
            {
               this.upperHandleRange = nodeValue;
            }
            else if (nodeName == "tns:HandleSize_Lower"
               || nodeName == "HandleSize_Lower")
            {
               this.lowerHandleSize = nodeValue;
            }
            else if (nodeName == "tns:HandleSize_Upper"
               || nodeName == "HandleSize_Upper")
            {
               this.upperHandleSize = nodeValue;
            }
         }
      }
      #endregion
   }
}
