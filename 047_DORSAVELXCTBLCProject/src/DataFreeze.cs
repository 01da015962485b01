/*
 * Holds a device's data-freeze settings as keyed features built from a model and mirrors them to
 * and from the DATA_FREEZE part of an ETK_XETK_DATA blob. InitializeFromModelData must run first,
 * because it creates the features and the key-based accessors throw for unknown keys. Populate
 * resets every feature and appends each CONFIG value to the feature its parameter names.
 * ExtractDataTo writes one CONFIG entry per value of each enabled feature, and only when the
 * enabled flag is set.
 */
using System;
using System.Collections.Generic;

namespace DORSAVEL.XCT.BLC.Project
{
  public class DataFreeze : IDataFreeze, IModifiable
  {
    private ModificationController modificationController;
    private bool enabled;
    private IDataFreezeFeature[] features;

        /// <summary>
        /// Null until InitializeFromModelData gets a model, and Available reports exactly this.
        /// </summary>
        private DORSAVEL.XCT.BLC.Model.IDataFreezeModel model;

    public DataFreeze(IModifiable parent)
    {
      modificationController = new ModificationController();
      modificationController.Owner = this;
      modificationController.Parent = parent;
      enabled = false;
      features = new IDataFreezeFeature[0];
    }

        public event VoidEventHandler AfterInitialized;


    public bool Enabled
    {
      get { return enabled; }
      set
      {
        if (enabled != value)
        {
          enabled = value;
          modificationController.Modified = true;
        }
      }
    }

    public bool Available
    {
      get { return null != model; }
    }

    public IDataFreezeFeature[] Features
    {
      get { return features; }
    }

    /// <summary>
    /// A feature counts as enabled when its first value is non-empty, and only these features are
    /// written by ExtractDataTo.
    /// </summary>
    public IDataFreezeFeature[] EnabledFeatures
    {
      get
      {
        List<IDataFreezeFeature> enabledFeatureList = new List<IDataFreezeFeature>();
        foreach (IDataFreezeFeature feature in features)
        {
          if (feature.Enabled)
          {
            enabledFeatureList.Add(feature);
          }
        }

        return enabledFeatureList.ToArray();
      }        
    }

        public void InitializeFromModelData(DORSAVEL.XCT.BLC.Model.IDataFreezeModel model)
    {                       
      // The model is stored even when null, which makes Available false and leaves the features
      // and the event untouched.
      this.model = model;
      if (null != model)
      {
                DORSAVEL.XCT.BLC.Model.IDataFreezeFeatureModel[] featureModels = model.Features;
        if (null != featureModels)
        {
          // Replaces the whole feature array with one feature per model entry, in model order.
          features = new IDataFreezeFeature[featureModels.Length];
          for (int index = 0; index < featureModels.Length; index++)
          {
                        DORSAVEL.XCT.BLC.Model.IDataFreezeFeatureModel feaModel = featureModels[index];
            DataFreezeFeature feature = new DataFreezeFeature(this);
            feature.InitializeFromModel(feaModel);
            features[index] = feature;
          }
        }

        // Raised only for a non-null model, after all features exist.
        if (null != AfterInitialized)
        {
          AfterInitialized();
        }
      }
    }

    public void Populate(ETK_XETK_DATA data)
    {
      // Resets first so no values from earlier data remain; enabled turns true whenever
      // DATA_FREEZE exists, even with no CONFIG entries.
      enabled = false;
      DisableAllFeatures();
      if (null != data.TP_BLOB && null != data.TP_BLOB.DATA_FREEZE)
      {
        enabled = true;

        if ((null != data.TP_BLOB.DATA_FREEZE.CONFIG) && (0 != data.TP_BLOB.DATA_FREEZE.CONFIG.Length))
        {
          foreach (TP_BLOBDATA_FREEZECONFIG featureConfig in data.TP_BLOB.DATA_FREEZE.CONFIG)
          {
            // An unknown PARAMETER throws and stops loading, keeping enabled and the features
            // loaded so far.
            PopulateFeature(featureConfig);
          }
        }
      }
    }

    public void ExtractDataTo(ETK_XETK_DATA data)
    {
      // When disabled, an existing DATA_FREEZE in the blob is left in place.
      if ((null == data) || (null == data.TP_BLOB) || (false == enabled))
      {
        return;
      }

      data.TP_BLOB.DATA_FREEZE = new TP_BLOBDATA_FREEZE();
      IDataFreezeFeature[] enabledFeatureList = EnabledFeatures;
      ExtractFeaturesTo(enabledFeatureList, data.TP_BLOB.DATA_FREEZE);
    }
        
    private void ExtractFeaturesTo(IDataFreezeFeature[] featureList, TP_BLOBDATA_FREEZE dataFreeze)
    {
      // The array is sized to the total value count first, so a feature with two values and one
      // with one value give three entries in that order.
      int requiredLength = GetRequiredFeatureLength(featureList);
      dataFreeze.CONFIG = new TP_BLOBDATA_FREEZECONFIG[requiredLength];
      int id = 0;
      foreach (IDataFreezeFeature feature in featureList)
      {
        // index is passed by ref so each feature continues where the previous one stopped.
        ExtractFeatureValuesAtIndex(feature, ref id, dataFreeze.CONFIG);
      }
    }

    private void ExtractFeatureValuesAtIndex(IDataFreezeFeature feature, ref int index, TP_BLOBDATA_FREEZECONFIG[] CONFIG)
    {
      foreach (string singleFeatureValue in feature.Values)
      {
        CONFIG[index] = new TP_BLOBDATA_FREEZECONFIG();
        CONFIG[index].PARAMETER = feature.Key;
        CONFIG[index].VALUE = singleFeatureValue;
        ++index;
      }
    }

    private int GetRequiredFeatureLength(IDataFreezeFeature[] featureList)
    {
      int result = 0;
      foreach (IDataFreezeFeature feature in featureList)
      {
        result += feature.Values.Length;
      }

      return result;
    }

    public int GetFeatureValueCount(string key)
    {
      IDataFreezeFeature feature = GetFeatureByKey(key);
      if (null == feature)
      {
        throw CreateError("Text.DataFreeze.FeatureNotFound", key);
      }

      return feature.Values.Length;
    }

    public string GetFeatureValue(string key)
    {
      IDataFreezeFeature feature = GetFeatureByKey(key);
      if (null == feature)
      {
        throw CreateError("Text.DataFreeze.FeatureNotFound", key);
      }

      return feature.Value;
    }

    public string GetFeatureValue(string key, int index)
    {
      IDataFreezeFeature feature = GetFeatureByKey(key);
      if (null == feature)
      {
        throw CreateError("Text.DataFreeze.FeatureNotFound", key);
      }

      string[] allValues = feature.Values;
      // An index past the last value returns null.
      if (index < allValues.Length)
      {
        return allValues[index];
      }
      
      return null;
    }

    public void SetFeatureValue(string key, string value)
    {
      SetFeatureValue(key, 0, value);
    }

    public void SetFeatureValue(string key, int index, string value)
    {
      IDataFreezeFeature feature = GetFeatureByKey(key);
      if (null == feature)
      {
        throw CreateError("Text.DataFreeze.FeatureNotFound", key);
      }

      feature.SetValue(value, index);
      // Setting the field directly flags no modification on this object; the feature's own
      // controller flags a changed value.
      enabled = true;
    }

    public bool IsFeatureMultipleUsage(string key)
    {
      IDataFreezeFeature feature = GetFeatureByKey(key);
      if (null == feature)
      {
        throw CreateError("Text.DataFreeze.FeatureNotFound", key);
      }

      return feature.IsMultipleUsage;
    }

    public IModificationController ModificationController
    {
      get { return modificationController; }
    }

    public String[] GetFeatureKeys()
    {
      // Returns null, not an empty array, when there are no features.
      String[] result = null;
      if (0 != features.Length)
      {
        result = new String[features.Length];
        for (int index = 0; index < features.Length; index++)
        {
          result[index] = features[index].Key;
        }

      }

      return result;
    }

    /// <summary>
    /// Formats the localized text for resource key p with args into an ApplicationException that
    /// callers throw.
    /// </summary>
    private Exception CreateError(string p, params object[] args)
    {
      string message = string.Format(ServiceProxy.ResourceService.LoadString(p), args);
      return new ApplicationException(message);
    }

    private IDataFreezeFeature GetFeatureByKey(string key)
    {
      foreach (IDataFreezeFeature feature in features)
      {
        // Keys are compared exactly, and the first match wins.
        if (feature.Key == key)
        {
          return feature;
        }
      }

      return null;
    }

    private void DisableAllFeatures()
    {
      foreach (IDataFreezeFeature feature in features)
      {
        // Null at index 0 makes each feature report Enabled as false.
        feature.SetValue(null);
      }
    }

    private void PopulateFeature(TP_BLOBDATA_FREEZECONFIG featureConfig)
    {
      IDataFreezeFeature feature = GetFeatureByKey(featureConfig.PARAMETER);
      if (null == feature)
      {
        throw CreateError("Text.DataFreeze.FeatureCannotBeSet", featureConfig.PARAMETER);
      }

      feature.AppendValue(featureConfig.VALUE);
    }
  }
}
