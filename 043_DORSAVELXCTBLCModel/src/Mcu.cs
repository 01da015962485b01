/*
 * Loads an MCU description from XML and keeps one or more memory configurations, exposing the
 * active one. Load dispatches on child elements: MCU type, emulation type and cached masking. It
 * follows file references to a CPU description, which fills either a single configuration or a
 * dictionary of named ones, and to an XCT CPU description, which also supplies default config
 * features per device family. Afterwards each memory descriptor of the active configuration
 * updates its type mask. MemoryConfigIdentifier can later switch the active configuration.
 */
using System;
using System.Collections.Generic;
using System.Xml;

using LoggingLevel = DORSAVEL.XCT.ASC.Logging.LoggingLevel;

namespace DORSAVEL.XCT.BLC.Model
{
   public class Mcu : IMcu
   {
      #region Construction/destruction

      /// <summary>
      /// The active configuration starts as an empty McuMemoryConfig bound to this Mcu, so a
      /// description without Configuration nodes loads straight into it. The default configuration
      /// stays null until LoadCpuDescriptionFile finds named configurations.
      /// </summary>
      public Mcu()
      {
         activeMemoryConfig = new McuMemoryConfig(this);
         memoryConfigIdentifier = null;
         defaultMemoryConfig = null;
         defaultMemoryConfigIdentifier = null;
         defaultConfigFeatures = new Dictionary<string, string>();
         defaultConfigFeaturesXetk = new Dictionary<string, string>();
         defaultConfigFeaturesFetk = new Dictionary<string, string>();
         defaultConfigFeaturesMetk = new Dictionary<string, string>();
      }

      #endregion

      #region Properties

      public IMcuType Type
      {
         get
         {
            return this.type;
         }
         set
         {
            this.type = value;
         }
      }

      public string MemoryConfigIdentifier
      {
         get
         {
            return this.memoryConfigIdentifier;
         }

         // An unknown name is never stored. With no named configurations the identifier becomes
         // null and the active configuration is left as it is. Otherwise a known name selects its
         // configuration, while null or an unknown name falls back to the default: with "A" then
         // "C" in the file, setting "B" selects "A".
         set
         {
            if (allMemoryConfigs == null)
            {
               memoryConfigIdentifier = null;
            }
            else
            {
               if (value != null && allMemoryConfigs.ContainsKey(value))
               {
                  activeMemoryConfig = allMemoryConfigs[value];
                  memoryConfigIdentifier = value;
               }
               else
               {
                  memoryConfigIdentifier = defaultMemoryConfigIdentifier;
                  activeMemoryConfig = defaultMemoryConfig;
               }
            }
         }
      }

      public IMcuMemoryConfig McuMemoryConfig
      {
         get
         {
            return this.activeMemoryConfig;
         }
      }
      #endregion

      #region External function

      /// <summary>
      /// Get defaul value of a config feature
      /// </summary>
      /// <param name="key">The key of the config feature</param>
      /// <param name="deviceType">Type of used ES device (separation needed)</param>
      /// <returns>The default value as string or empty string, if there is no default value for this key</returns>
      public string DefaultConfigFeature(string key, string deviceType)
      {
         // The device-specific dictionary is tried first, then the common one, so a key missing
         // for XETK still gets the common default. deviceType must match exactly, and an unknown
         // type goes straight to the common dictionary.
         if (deviceType == "XETK" || deviceType == "XETKM")
         {
            if (defaultConfigFeaturesXetk.ContainsKey(key))
               return defaultConfigFeaturesXetk[key];
         }

         if (deviceType == "FETK" || deviceType == "FETKM")
         {
            if (defaultConfigFeaturesFetk.ContainsKey(key))
               return defaultConfigFeaturesFetk[key];
         }

         if (deviceType == "METK")
         {
            if (defaultConfigFeaturesMetk.ContainsKey(key))
               return defaultConfigFeaturesMetk[key];
         }

         if (defaultConfigFeatures.ContainsKey(key))
            return defaultConfigFeatures[key];

         return string.Empty;
      }

      public EmulationType EmulationType { get; set; }

      public void Load(XmlElement pMcuElement)
      {
         foreach (XmlNode nodeMcu in pMcuElement.ChildNodes)
         {
            if (nodeMcu.NodeType == XmlNodeType.Element)
            {
               string type;
               type = ((XmlElement)nodeMcu).Name;

               switch (type)
               {
                  case "Mcu":
                     this.type = new McuType();
                     this.type.Load(nodeMcu as XmlElement);
                     break;

                  case "EmulationType":
                     this.EmulationType = (EmulationType)Enum.Parse(typeof(EmulationType), nodeMcu.InnerText);
                     break;

                  case "CachedMasking":
                     LoadCachedMaskingInfo(nodeMcu);
                     break;

                  case "XctCpuDescription":
                     string fileLocation = nodeMcu.RetrieveAbsolutFilePath();
                     activeMemoryConfig.LoadXctCpuDescription(fileLocation);

                     XmlDocument doc = new XmlDocument();
                     doc.Load(fileLocation);
                     LoadDefaultConfigFeatures(doc);
                     break;

                  // The ETK fallback runs only while all four feature dictionaries are empty, so
                  // features from an earlier XctCpuDescription element prevent it. A later
                  // XctCpuDescription replaces each dictionary for which it has a section.
                  case "CpuDescription":
                     LoadCpuDescriptionFile(nodeMcu as XmlElement);
                     // Support only for upwards compatibility to old etk files
                     if (defaultConfigFeatures.Count == 0 && defaultConfigFeaturesFetk.Count == 0 &&
                        defaultConfigFeaturesXetk.Count == 0 && defaultConfigFeaturesMetk.Count == 0)
                        LoadEtkDefaultConfigFeatures(nodeMcu as XmlElement);
                     break;
               }
            }
         }
         //UpdateTypeMask for all memory blocks in case that the type mask was not set from cpu type
         IMemoryDescriptor[] mblocks = this.activeMemoryConfig.MemoryDescriptors;
         // This runs on activeMemoryConfig as it stands after loading, which is the first named
         // configuration when named ones were found.
         if (mblocks != null)
         {
            foreach (IMemoryDescriptor m in mblocks)
            {
               m.UpdateTypeMask();
            }
         }
      }

      /// <summary>
      /// Load cached masking info
      /// </summary>
      /// <param name="parentNode">CachedMasking element</param>
      private void LoadCachedMaskingInfo(XmlNode parentNode)
      {
         // Mode and Value must be direct children, because SelectSingleNode returns null for a
         // missing one and InnerText then throws. Mode must name a CachingMaskingModes member.
         maskingDefined = true;

         string mode = parentNode.SelectSingleNode("Mode").InnerText;
         string val = parentNode.SelectSingleNode("Value").InnerText;

         this.maskingMode = (CachingMaskingModes)System.Enum.Parse(typeof(CachingMaskingModes), mode);
         this.maskingValue = GetUlongVal(val);
      }

      /// <summary>
      /// Load default config 
      /// </summary>
      /// <param name="doc">XctCpuDescription document</param>
      public void LoadDefaultConfigFeatures(XmlDocument doc)
      {
         // Each section replaces its dictionary only when present, so dictionaries without a
         // section in this file keep earlier content. The paths start at the document root and use
         // no namespace.
         XmlNode commonFeature = doc.SelectSingleNode("XctCpuDescription/CommonDefaultConfigFeatures");
         if (commonFeature != null)
            defaultConfigFeatures = LoadSpecificDefaultConfiFeatures(commonFeature);

         commonFeature = doc.SelectSingleNode("XctCpuDescription/XetkDefaultConfigFeatures");
         if (commonFeature != null)
            defaultConfigFeaturesXetk = LoadSpecificDefaultConfiFeatures(commonFeature);

         commonFeature = doc.SelectSingleNode("XctCpuDescription/FetkDefaultConfigFeatures");
         if (commonFeature != null)
            defaultConfigFeaturesFetk = LoadSpecificDefaultConfiFeatures(commonFeature);

         commonFeature = doc.SelectSingleNode("XctCpuDescription/MetkDefaultConfigFeatures");
         if (commonFeature != null)
            defaultConfigFeaturesMetk = LoadSpecificDefaultConfiFeatures(commonFeature);
      }

      /// <summary>
      /// Load default config 
      /// </summary>
      /// <param name="pCpuDescription">CpuDescription element</param>
      public void LoadEtkDefaultConfigFeatures(XmlElement pCpuDescription)
      {
         string fileLocation = pCpuDescription.RetrieveAbsolutFilePath();
         XmlDocument doc = new XmlDocument();
         doc.Load(fileLocation);
         
         XmlNamespaceManager nameSpaceManager = new XmlNamespaceManager(doc.NameTable);
         nameSpaceManager.AddNamespace("tns", doc.DocumentElement.NamespaceURI);
         // tns is bound to the root element's namespace URI so this XPath can match the namespaced
         // elements.
         XmlNode cddfNode = doc.SelectSingleNode("tns:MicrocontrollerDescription/tns:XctCommonDefaultConfigFeatures", nameSpaceManager);

         // As ETK descritpion files do not contain xmlns informations but are within the "ETKDescriptionFile"-Namespace,
         // we cannot use the XML-approach to handle the children as we need "real" XmlNodes (not only OuterXml). We circumvent 
         // this by doing string replacement!
         if (cddfNode != null)
         {
            // Removing the default namespace declaration from the copied XML puts the children in
            // no namespace, which the unprefixed ConfigFeature, Key and Value queries need. Only
            // that exact attribute text is removed.
            string cddfNodeString = cddfNode.OuterXml.Replace(" xmlns=\"ETKDescriptionFile\"", "");
            XmlDocument cddfDoc = new XmlDocument();
            cddfDoc.LoadXml(cddfNodeString);
            defaultConfigFeatures = LoadSpecificDefaultConfiFeatures(cddfDoc.DocumentElement);
         }
      }

      /// <summary>
      /// Load default config feature
      /// </summary>
      /// <param name="node">Node holding the ConfigFeature elements</param>
      private Dictionary<string, string> LoadSpecificDefaultConfiFeatures(XmlNode node)
      {
         Dictionary<string, string> returnDict = new Dictionary<string, string>();
         // Only direct ConfigFeature children are read. A feature lacking Key or Value throws on
         // InnerText, and a repeated key throws from Dictionary.Add, so the caller's field keeps
         // its previous dictionary.
         XmlNodeList litems = node.SelectNodes("ConfigFeature");
         foreach (XmlNode feature in litems)
         {
            string key = feature.SelectSingleNode("Key").InnerText;
            string value = feature.SelectSingleNode("Value").InnerText;
            returnDict.Add(key, value);
         }
         return returnDict;
      }

      public void LoadCpuDescriptionFile(XmlElement pCpuDescription)
      {
         string fileLocation = pCpuDescription.RetrieveAbsolutFilePath();
         LoadCpuDescriptionFile(fileLocation);
      }

      public void LoadCpuDescriptionFile(string filePath)
      {
         ServiceProxy.Logging.AddCfwLogEntry(string.Format("Loading CPU Description File '{0}'.", filePath), LoggingLevel.Debug2);

         XmlDocument doc = new XmlDocument();
         doc.Load(filePath);

         // Load Emu and Target infos only (or again) if this is a new memory confguration.
         List<XmlNode> cfgs = GetConfigurationNodes(doc.DocumentElement);
         // A file with Configuration children rebuilds the whole dictionary of named
         // configurations. A file without them loads into the current active configuration and
         // clears the dictionary, after which MemoryConfigIdentifier stays null.
         if (cfgs != null && cfgs.Count > 0)
         {
            this.allMemoryConfigs = new Dictionary<string, McuMemoryConfig>();

            foreach (XmlNode cfg in cfgs)
            {
               string cfgIdentifier = GetIdentifier(cfg);
               // Configurations sharing an identifier load into the same McuMemoryConfig. A
               // configuration without Identifier gives a null key, which ContainsKey rejects with
               // ArgumentNullException.
               McuMemoryConfig mcfg = GetMemoryConfig(cfgIdentifier);

               mcfg.LoadCpuDescriptionFile(cfg as XmlElement);
            }

            this.memoryConfigIdentifier = defaultMemoryConfigIdentifier;
            this.activeMemoryConfig = defaultMemoryConfig;
         }
         else
         {
            this.activeMemoryConfig.LoadCpuDescriptionFile(doc.DocumentElement);
            this.allMemoryConfigs = null;
         }
      }

      private McuMemoryConfig GetMemoryConfig(string identifier)
      {
         if (allMemoryConfigs.ContainsKey(identifier))
            return allMemoryConfigs[identifier];

         McuMemoryConfig mcfg = new McuMemoryConfig(this);
         allMemoryConfigs.Add(identifier, mcfg);

         // The dictionary is new for each file, so Count reaching 1 marks the file's first
         // configuration. That configuration becomes the default used by the
         // MemoryConfigIdentifier fallback.
         if (allMemoryConfigs.Count == 1)
         {
            this.defaultMemoryConfig = mcfg;
            defaultMemoryConfigIdentifier = identifier;
         }

         return mcfg;
      }

      private string GetIdentifier(XmlNode configNode)
      {
         foreach (XmlNode node in configNode)
         {
            if (node.Name == "Identifier" || node.Name == "tns:Identifier")
               return node.InnerText;
         }

         return null;
      }

      private List<XmlNode> GetConfigurationNodes(XmlElement root)
      {
         var listTemp = new List<XmlNode>();
         foreach (XmlNode child in root)
         {
            // Names are compared literally, so only the unprefixed or tns: form is recognised.
            if (child.Name == "Configuration" || child.Name == "tns:Configuration")
            {
               listTemp.Add(child);
            }
         }
         return listTemp;
      }
      #endregion

      #region Implementation helpers

      private ulong GetUlongVal(string text)
      {
         // Only a lower-case 0x prefix selects base 16: 0x1F gives 31. 0X1F, or hex without a
         // prefix, goes to ulong.Parse and throws.
         if (text.StartsWith("0x"))
         {
            return System.Convert.ToUInt64(text, 16);
         }
         else
         {
            return ulong.Parse(text);
         }
      }

      private uint GetUintVal(string text)
      {
         if (text.StartsWith("0x"))
         {
            return System.Convert.ToUInt32(text, 16);
         }
         else
         {
            return uint.Parse(text);
         }
      }
      #endregion

      #region Private data

      private IMcuType type;
      private McuMemoryConfig activeMemoryConfig;

      private McuMemoryConfig defaultMemoryConfig;
      private string defaultMemoryConfigIdentifier;

      private string memoryConfigIdentifier;
      /// <summary>
      /// Null means the last CPU description had no named configurations.
      /// </summary>
      private Dictionary<string, McuMemoryConfig> allMemoryConfigs;

      private bool maskingDefined;
      private CachingMaskingModes maskingMode;
      private ulong maskingValue;

      /// <summary>
      /// These hold the common defaults and the per-family overrides that DefaultConfigFeature
      /// consults. Each is replaced as a whole when its description section is loaded.
      /// </summary>
      private Dictionary<string, string> defaultConfigFeatures;
      private Dictionary<string, string> defaultConfigFeaturesXetk;
      private Dictionary<string, string> defaultConfigFeaturesFetk;
      private Dictionary<string, string> defaultConfigFeaturesMetk;
      #endregion

      #region     IMcu members

      /// <summary>
      /// These return false or 0 rather than throwing when no active configuration is set.
      /// </summary>
      public bool SupportsNewCalibrationHandling()
      {
         if (activeMemoryConfig == null)
            return false;

         return activeMemoryConfig.NewCalibrationSupported;
      }

      public bool SupportsNewCalibrationHandlingV2()
      {
         return (activeMemoryConfig == null) ? false : activeMemoryConfig.NewCalibrationSupportedV2;
      }

      public uint MaxNumberOfEmuHandles()
      {
         return activeMemoryConfig == null ? 0 : activeMemoryConfig.MaxNumberOfEmuHandles;
      }

      public ulong GetMaskedAddress(ulong address)
      {
         return 0xFFFFFFFF;
      }

      #endregion

   };
}
