/*
 * Reads the same values as HandleGroup plus an active handle size. Load matches each child node of
 * the given node by name, with or without the tns: prefix, and converts its text straight into the
 * matching field. Each field stays 0 until a matching child is seen.
 */
using System.Xml;

namespace DORSAVEL.XCT.BLC.Model
{
   public class HandleGroupV2 : IHandleGroupV2
   {
      private ulong lowerHandleRange;
      private ulong lowerHandleSize;
      private ulong upperHandleRange;
      private ulong upperHandleSize;
      private ulong activeHandleSize;

      public ulong LowerHandleRange
      {
         get { return lowerHandleRange; }
      }

      public ulong LowerHandleSize
      {
         get { return lowerHandleSize; }
      }

      public ulong UpperHandleRange
      {
         get { return upperHandleRange; }
      }

      public ulong UpperHandleSize
      {
         get { return upperHandleSize; }
      }
      public ulong ActiveHandleSize
      {
         get { return activeHandleSize; }
      }

      internal void Load(XmlNode node)
      {
         foreach (XmlNode childNode in node)
         {
            string nodeName = childNode.Name;

            if (nodeName == "tns:HandleRange_Lower" || nodeName == "HandleRange_Lower")
            {
               // Passing the field itself as the out argument means TryGetULongValue assigns it
               // even when conversion fails. The result replaces any value a previous child of the
               // same name loaded.
               FunctionLibrary.Converters.TryGetULongValue(childNode.InnerText, out lowerHandleRange);
            }
            else if (nodeName == "tns:HandleRange_Upper" ||
               nodeName == "HandleRange_Upper")
            {
               FunctionLibrary.Converters.TryGetULongValue(childNode.InnerText, out upperHandleRange);
            }
            else if (nodeName == "tns:HandleSize_Lower" || nodeName == "HandleSize_Lower")
            {
               FunctionLibrary.Converters.TryGetULongValue(childNode.InnerText, out lowerHandleSize);
            }
            else if (nodeName == "tns:HandleSize_Upper" || nodeName == "HandleSize_Upper")
            {
               FunctionLibrary.Converters.TryGetULongValue(childNode.InnerText, out upperHandleSize);
            }
            else if (nodeName == "tns:HandleSize_Active" || nodeName == "HandleSize_Active")
            {
               // HandleSize_Active is the one name HandleGroup does not read.
               FunctionLibrary.Converters.TryGetULongValue(childNode.InnerText, out activeHandleSize);
            }
         }
      }
   }
}
