using Dorsavel.Base.Shared;
using System;
using System.Reflection;
using System.Resources;
using System.Security;
using System.Windows.Forms;
using System.Xml;
using System.Xml.XPath;

namespace Dorsavel.HWConfiguration.Framework
{
   /// <summary>
   /// Converter for AnalogMeasureDevice BDM models.
   /// </summary>
   public class AnalogMeasureDeviceBdmConverter : HwItemBdmConverter
   {
      /// <summary>
      /// Gets the empty 1.1 xml.
      /// </summary>
      /// <returns>Empty 1.1 xml.</returns>
      protected override string GetEmptyModel_1_1()
      {
         // The converters that derive from HwItemBdmConverter differ only in which embedded 1.1
         // template they load; the translation itself comes entirely from the base class.
         return GeneralSupport.GetEmbeddedResourceXML("Dorsavel.HWConfiguration.Framework.BaseDataModel.AnalogMeasureDeviceDBDM_1_1.xml", Assembly.GetExecutingAssembly());
      }

      /// <summary>
      /// Converts a HwItem 1.0 model to a 1.1 model.
      /// </summary>
      /// <param name="pDocument_1_0">Version 1.0 of the model.</param>
      /// <param name="pDocument_1_1">Version 1.1 of the model.</param>
      protected override void Translate_1_0_To_1_1(XmlDocument pDocument_1_0, XmlDocument pDocument_1_1)
      {
         base.Translate_1_0_To_1_1(pDocument_1_0, pDocument_1_1);
      }
   }

   /// <summary>
   /// Converter for Bus monitoring device BDM models.
   /// </summary>
   public class BusMonitoringDeviceBdmConverter : HwItemBdmConverter
   {
      /// <summary>
      /// Gets the empty 1.1 xml.
      /// </summary>
      /// <returns>Empty 1.1 xml.</returns>
      protected override string GetEmptyModel_1_1()
      {
         return GeneralSupport.GetEmbeddedResourceXML("Dorsavel.HWConfiguration.Framework.BaseDataModel.BusMonitoringDeviceDBDM_1_1.xml", Assembly.GetExecutingAssembly());
      }

      /// <summary>
      /// Converts a HwItem 1.0 model to a 1.1 model.
      /// </summary>
      /// <param name="pDocument_1_0">Version 1.0 of the model.</param>
      /// <param name="pDocument_1_1">Version 1.1 of the model.</param>
      protected override void Translate_1_0_To_1_1(XmlDocument pDocument_1_0, XmlDocument pDocument_1_1)
      {
         base.Translate_1_0_To_1_1(pDocument_1_0, pDocument_1_1);
      }
   }

   /// <summary>
   /// Converter for ECU device BDM models.
   /// </summary>
   public class EcuDeviceBdmConverter : HwItemBdmConverter
   {
      /// <summary>
      /// Gets the empty 1.1 xml.
      /// </summary>
      /// <returns>Empty 1.1 xml.</returns>
      protected override string GetEmptyModel_1_1()
      {
         return GeneralSupport.GetEmbeddedResourceXML("Dorsavel.HWConfiguration.Framework.BaseDataModel.ECUDeviceDBDM_1_1.xml", Assembly.GetExecutingAssembly());
      }

      /// <summary>
      /// Converts a HwItem 1.0 model to a 1.1 model.
      /// </summary>
      /// <param name="pDocument_1_0">Version 1.0 of the model.</param>
      /// <param name="pDocument_1_1">Version 1.1 of the model.</param>
      protected override void Translate_1_0_To_1_1(XmlDocument pDocument_1_0, XmlDocument pDocument_1_1)
      {
         base.Translate_1_0_To_1_1(pDocument_1_0, pDocument_1_1);
      }
   }

   /// <summary>
   /// Base converter for HwItem and HwHost BDM models.
   /// </summary>
   public class HwItemBdmConverter : DataModelConverter
   {
      /// <summary>
      /// Gets HwItem 1.0 model as 1.1 model.
      /// </summary>
      /// <param name="strXml_1_0">Version 1.0 of the model.</param>
      /// <returns>Converted version 1.0 of the model.</returns>
      public string Get_1_1_From_1_0(string strXml_1_0)
      {
         // Parsing the 1.0 input comes first, so malformed input throws XmlException before any
         // template is loaded or touched.
         XmlDocument document_1_0 = new XmlDocument();
         document_1_0.LoadXml(strXml_1_0);

         // version 1.1 template is loaded and converted
         string strXml_1_1 = GetEmptyModel_1_1();
         if (strXml_1_1 == null)
         {
            return null;
         }

         // Each call parses a fresh copy of the template, so the values written into it by one
         // conversion never carry over into the next.
         XmlDocument document_1_1 = new XmlDocument();
         document_1_1.LoadXml(strXml_1_1);

         Translate_1_0_To_1_1(document_1_0, document_1_1);

         return document_1_1.OuterXml;
      }

      /// <summary>
      /// Gets the empty HwItem 1.1 xml.
      /// </summary>
      /// <returns>Empty 1.1 xml.</returns>
      protected virtual string GetEmptyModel_1_1()
      {
         return GeneralSupport.GetEmbeddedResourceXML("Dorsavel.HWConfiguration.Framework.BaseDataModel.HWItemDBDM_1_1.xml", Assembly.GetExecutingAssembly());
      }

      /// <summary>
      /// Converts a HwItem 1.0 model to a 1.1 model.
      /// </summary>
      /// <param name="pDocument_1_0">Version 1.0 of the model.</param>
      /// <param name="pDocument_1_1">Version 1.1 of the model.</param>
      protected virtual void Translate_1_0_To_1_1(XmlDocument pDocument_1_0, XmlDocument pDocument_1_1)
      {
         // Every path read here must exist in the 1.0 document and every path written must exist
         // in the 1.1 template, or GetValue or SetValue throws ConfigException and the conversion
         // stops.
         string strValue = GetValue(pDocument_1_0, XPathHwItemBase_1_0.Name);
         SetValue(pDocument_1_1, XPathHwItemBase_1_1.Name, strValue);

         strValue = GetValue(pDocument_1_0, XPathHwItemBase_1_0.ItemIdentifier);
         SetValue(pDocument_1_1, XPathHwItemBase_1_1.ItemIdentifier, strValue);

         // The former item identifiers are addressed by appending an index to the base path, so
         // slots 0 to 9 must all exist in both models; index 3, for example, yields
         // FormerItemIdentifier + "3".
         for (int i = 0; i < 10; i++)
         {
            strValue = GetValue(pDocument_1_0, XPathHwItemBase_1_0.FormerItemIdentifier + i.ToString());
            SetValue(pDocument_1_1, XPathHwItemBase_1_1.FormerItemIdentifier + i.ToString(), strValue);
         }
         // A new instance id is generated on each conversion, so converting the same 1.0 model
         // twice gives two different ids; the "B" format wraps the Guid in braces.
         SetValue(pDocument_1_1, XPathHwItemBase_1_1.InstanceId, Guid.NewGuid().ToString("B"));
      }
   }
}
