using System;
using System.Xml;
using System.Collections.Generic;

namespace DORSAVEL.XCT.BLC.Model
{
  /// <summary>
  /// Sub-Model VM The ConfigFeatureHandling contains all the information to be imported from the software configuration file and is being used in various places (Tree viewer, Table Editor)
  /// and to access several information regarding MC-Setup-Applications.
  /// </summary>
  public class ConfigFeatureHandling : IConfigFeatureHandling
  {
    private IConfigFeature[] configFeatures;
    private IPlausibilityTable[] plausibilityTables;
    private List<IExportConditionGroup> exportConditions;
    private IFeatureConditionTable[] enablingTables;
    private IMemoryLayoutTable memoryLayoutTable;
    private IDeductionTable[] deductionTables;
    private List<string> deducedConfigFeatures;
    private IFeatureConditionTable[] _disablingTables;
    
    /// <summary>
    /// List of ConfigFeatures defined in the setup
    /// </summary>
    public IConfigFeature[] ConfigFeatures
	  {
		  set
		  {
			this.configFeatures = value;
		  }
		  get 
		  {
			return this.configFeatures;
		  }
	  }

    /// <summary>
    /// Contains Feature enabling conditions
    /// </summary>
    public IFeatureConditionTable[] EnablingTables
    {
      set { this.enablingTables = value; }
      get { return this.enablingTables; }
    }

    /// <summary>
    /// Contains NOT Feature enabling conditions
    /// </summary>
    public IFeatureConditionTable[] DisablingTables
    {
      get { return this._disablingTables; }
    }

    /// <summary>
    /// Contains the tables for value plausibility checks
    /// </summary>
    public IPlausibilityTable[] PlausibilityTables
    {
      set { this.plausibilityTables = value; }
      get { return this.plausibilityTables; }
    }

    /// <summary>
    /// Returns the list of export condition groups
    /// </summary>
    public List<IExportConditionGroup> ExportConditions
    {
      get { return exportConditions; }
    }

    /// <summary>
    /// Returns the defined memory table
    /// </summary>
    public IMemoryLayoutTable MemoryLayoutTable
    {
      get { return memoryLayoutTable; }
    }

    public IDeductionTable[] DeductionTables
    {
      get { return deductionTables; }
    }

    /// <summary>
    /// Returns the configuration feature for the given key from the software configuration file.
    /// </summary>
    /// <param name="strKey">Key of the ConfigFeature</param>
    /// <returns>configFeature for the given key</returns>
    public IConfigFeature GetConfigFeature (string strKey)
    {
      // This throws NullReferenceException if called before a ConfigFeatures element has been
      // loaded. When keys repeat, the first in document order is returned.
      foreach (IConfigFeature cf in this.ConfigFeatures)
      {
        if (cf.Key == strKey)
          return cf;
      }

      return null;
    }

    public IConfigFeature GetDeviceFeature()
    {
      return GetDedicatedFeature(Type.DeviceType);
    }

    /// <summary>
    /// Returns the configuration feature for the MCU type, which is defined in ConfigFeature of the appropriate Type
    /// </summary>
    /// <returns>configFeature for the mcu type</returns>
    public IConfigFeature GetMcuFeature ()
    {
      return GetDedicatedFeature (Type.McuType);
    }
    
    /// <summary>
    /// Returns the first feature of the given Type, or null. configFeatures must already be loaded.
    /// </summary>
    private IConfigFeature GetDedicatedFeature(Type type)
    {
      foreach (IConfigFeature cf in configFeatures)
      {
        if (cf.Type == type)
          return cf;
      }

      return null;
    }
	  
    
    /// <summary>
    /// Loads the configuration feature handling element
    /// </summary>
    public void Load (XmlElement element)
    {

      // Child order in the XML does not matter for the result. The removal of deduced features
      // runs only after every child has been read.
      foreach (XmlNode node in element.ChildNodes)
      {
        string childName = node.Name;
        switch (childName)
        {
          case "ConfigFeatures":
            LoadConfigFeatures((XmlElement)node);
            break;
          case "PlausibilityTables":
            LoadPlausibilityTables((XmlElement)node);
            break;
          case "ExportConditions":
            LoadExportConditions((XmlElement)node);
            break;
          case "EnablingTables":
            enablingTables = LoadFeatureConditionTables((XmlElement)node);
            break;
          case "DisablingTables":
            _disablingTables = LoadFeatureConditionTables((XmlElement)node);
            break;
          case "MemoryLayoutTable":
            LoadMemoryTable(node);
            break;
          case "DeductionTables":
            LoadDeductionTables(node);
            break;
        }
      }

      // Features that a deduction table derives are dropped from ConfigFeatures, so they are never
      // shown or verified directly.
      RemoveDeducedConfigFeatures();
    }

    private void RemoveDeducedConfigFeatures()
    {
      if (deducedConfigFeatures != null && deducedConfigFeatures.Count > 0)
      {
        List<IConfigFeature> configFeaturesList = new List<IConfigFeature>();
        // This assumes ConfigFeatures was loaded whenever DeductionTables was. Otherwise AddRange
        // throws on null.
        configFeaturesList.AddRange(configFeatures);

        foreach (string deducedKey in deducedConfigFeatures)
        {
          IConfigFeature configFeature = GetConfigFeature(deducedKey);
          if (configFeature != null)
          {
            configFeaturesList.Remove(configFeature);
          }
        }

        configFeatures = configFeaturesList.ToArray();
      }
    }

    private IFeatureConditionTable[] LoadFeatureConditionTables(XmlElement xmlElement)
    {
      var featureTables = new List<IFeatureConditionTable>();
      // Every element child is cast to XmlElement with no name check; comment or whitespace
      // nodes are skipped.
      foreach (XmlNode node in xmlElement.ChildNodes)
      {
        if (node.NodeType != XmlNodeType.Element)
          continue;
        FeatureConditionTable featureConditionTable = new FeatureConditionTable();
        featureConditionTable.Load((XmlElement)node);
        featureTables.Add(featureConditionTable);
      }
      return featureTables.ToArray();
    }


    /// <summary>
    /// Loads the plausibility table from File
    /// </summary>
    /// <param name="xmlElement">Selected XML Element containing software configuration handling element</param>
    private void LoadPlausibilityTables(XmlElement xmlElement)
    {
      List<IPlausibilityTable> plausibilityTableList = new List<IPlausibilityTable>();

      foreach (XmlNode node in xmlElement.ChildNodes)
      {
        if (node.Name.Equals("PlausibilityTable"))
        {
          IPlausibilityTable plausibilityTable = new PlausibilityTable();
          plausibilityTable.Load((XmlElement)node);
          plausibilityTableList.Add(plausibilityTable);
        }
      }
      PlausibilityTables = plausibilityTableList.ToArray();
    }

    private void LoadConfigFeatures(XmlElement pConfigFeaturesElement)
    {
      List<IConfigFeature> cfList = new List<IConfigFeature>();

      foreach (XmlNode node in pConfigFeaturesElement.ChildNodes)
      {
        if (node.NodeType == System.Xml.XmlNodeType.Element)
        {
          if (((XmlElement)node).Name == "ConfigFeature")
          {
            IConfigFeature cf = new ConfigFeature();
            cf.Load((XmlElement)node);
            cfList.Add(cf);
          }
        }
      }
      this.ConfigFeatures = cfList.ToArray();
    }

    private void LoadExportConditions(XmlElement exportConditionsElement)
    {
      exportConditions = new List<IExportConditionGroup>();
      foreach (XmlNode node in exportConditionsElement.ChildNodes)
      {
        if (node.Name.Equals("ExportConditionGroup"))
        {
          ExportConditionGroup egs = new ExportConditionGroup();
          egs.Load((XmlElement)node);
          exportConditions.Add(egs);
        }
      }
    }
    
    private void LoadMemoryTable(XmlNode childNode)
    {
      MemoryLayoutTable table = new MemoryLayoutTable();
      table.Load(childNode);
      memoryLayoutTable = table;
    }

    private void LoadDeductionTables(XmlNode node)
    {
      deducedConfigFeatures = new List<string>();
      // The array is sized by all child nodes. A comment or whitespace child would also be loaded
      // as a table.
      deductionTables = new IDeductionTable[node.ChildNodes.Count];
      for (int i = 0; i < node.ChildNodes.Count; i++)
      {
        DeductionTable deductionTable = new DeductionTable();
        deductionTable.Load(node.ChildNodes[i]);
        deductionTables[i] = deductionTable;

        deducedConfigFeatures.Add(deductionTable.ConfigFeatureKey);
      }
    }

    public string[] GetVerificationRelevantKeys (bool useHardwareFeatures)
    {
      List<string> verificationRelevantKeys = new List<string>();
      foreach (IConfigFeature cf in this.configFeatures)
      {
        if (cf.IsSoftwareScopeFeature) 
          continue;

        // The non-short-circuit & always calls IsAssembled. Only the first state's hardware keys
        // are used.
        if (cf.IsAssembled () & useHardwareFeatures)
        {
          // For an assembled feature, the first state's HardwareFeatures is read. If that array is
          // null while a later state has some, this throws.
          foreach (IHardwareFeature hwf in cf.States [0].HardwareFeatures)
          {
            verificationRelevantKeys.Add (hwf.Key);
          }
        }
        else 
        {
          verificationRelevantKeys.Add (cf.Key);
        }
      }
      return verificationRelevantKeys.ToArray ();
    }
  }
}
