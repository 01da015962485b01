/*
 * Reads the MCU overlay capabilities from an XML element. Load dispatches on each element child's
 * name. Flag elements are parsed as booleans. FlashRangeSpecificEmuRam and SinglePage create
 * settings objects whose presence alone makes the matching Supported property true. FixedSize sets
 * the emulation-handle limit, and ReconfigurableSize loads a handle group. Anything not found
 * keeps its default of false, null or 0.
 */
using System.Xml;

namespace DORSAVEL.XCT.BLC.Model
{
   public class McuOverlaySettings : IMcuOverlaySettings
   {
      #region IMcuOverlaySettings members

      public bool FixedSizeNonMoveableSupported { get; private set; }
      public bool FixedSizeSupported { get; private set; }
      /// <summary>
      /// Unlike the other flags, this one has a public setter. Load sets it true whenever a
      /// ReconfigurableSize element is present, whatever its content.
      /// </summary>
      public bool ReconfigurableSizeSupported { get; set; }

      public bool FlashRangeSpecificSupported
      {
         get
         {
            return _flashRangeSettings != null;
         }
      }

      public bool SinglePageSupported
      {
         get
         {
            return _singlePageCalibration != null;
         }
      }

      public bool EcuBufferedCalibrationSupported { get; private set; }

      public IFlashRangeSpecificSettings FlashRangeSettings
      {
         get
         {
            return _flashRangeSettings;
         }
      }

      public ISinglePageCalibration SinglePageCalibration
      {
         get
         {
            return _singlePageCalibration;
         }
      }

      public IHandleGroup HandleGroup { get; set; }

      public uint MaxNumberOfEmuHandles { get; set; }

      #endregion

      private FlashRangeSpecificSettings _flashRangeSettings;
      private SinglePageCalibration _singlePageCalibration;

      public void Load(XmlElement pMcuOverlaySettings)
      {
         foreach (XmlNode childNode in pMcuOverlaySettings.ChildNodes)
         {
            if (childNode.NodeType == XmlNodeType.Element)
            {
               string elementName = ((XmlElement)childNode).Name;

               switch (elementName)
               {
                  case "FlashRangeSpecificEmuRam":
                     // A fresh object is made for each matching element, so the last one wins.
                     _flashRangeSettings = new FlashRangeSpecificSettings();
                     _flashRangeSettings.Load(childNode as XmlElement);
                     break;

                  case "FixedSizeNonMoveable":
                     // bool.Parse accepts True or False in any letter case and throws on anything
                     // else, such as 1, which aborts the rest of Load.
                     FixedSizeNonMoveableSupported = bool.Parse(childNode.InnerText);
                     break;

                  case "SinglePage":
                     _singlePageCalibration = new SinglePageCalibration();
                     _singlePageCalibration.Load(childNode as XmlElement);
                     break;

                  case "FixedSize":
                     LoadFixedSize(childNode as XmlElement);
                     break;

                  case "ReconfigurableSize":
                     ReconfigurableSizeSupported = true;
                     LoadReconfigurableSize(childNode as XmlElement);
                     break;

                  case "EcuBufferedCalibration":
                     EcuBufferedCalibrationSupported = bool.Parse(childNode.InnerText);
                     break;
               }
            }
         }
      }

      private void LoadFixedSize(XmlElement element)
      {
         // A bare name finds only a direct child. Without that child, FixedSizeSupported stays
         // false even though the FixedSize element exists.
         XmlNode maxNumberOfEmuHandles = element.SelectSingleNode("MaxNumberOfEmuHandles");

         if (maxNumberOfEmuHandles != null)
         {
            MaxNumberOfEmuHandles = FunctionLibrary.Converters.GetUintValue(maxNumberOfEmuHandles.InnerText);
            FixedSizeSupported = true;
         }
      }

      private void LoadReconfigurableSize(XmlElement element)
      {
         foreach (XmlNode node in element.ChildNodes)
         {
            if (node.Name == "HandleGroup")
            {
               // Each HandleGroup child replaces the previous one, so only the last is kept.
               var handleGroup = new HandleGroup();
               handleGroup.Load(node);
               this.HandleGroup = handleGroup;
            }
         }
      }
   }
}
