using System;
using System.Collections.Generic;

using DORSAVEL.XCT.BLC.Model;
using DORSAVEL.XCT.HAC.Project;

namespace DORSAVEL.XCT.BLC.Project
{
   /// <summary>
   /// All features of one configuration.
   /// </summary>
   public interface IConfigFeatures
   {
      /// <summary>
      /// Exposes the list itself, so callers can add or remove features directly.
      /// </summary>
      List<IConfigFeature> ConfigFeature { get; }

      // Gibt an, ob Features gültig sind, damit die richtigen Funktionen verwendet werden können.
      bool Valid { get; }

      // Modelldaten
      IModelData ModelData { get; set; }

      /// <summary>
      /// The configuration data this feature list belongs to.
      /// </summary>
      IConfigData ConfigData { get; }         

      event ConfigFeatureListEventHandler AfterPopulated;
      event ConfigFeatureListEventHandler AfterValueChanged;

      /// <summary>
      /// Write direction, into the data model.
      /// </summary>
      void ExtractData(ETK_XETK_DATA pOhi, EDeviceType deviceType, int index, Int32 deviceId, bool useHardwareFeatures);
      /// <summary>
      /// Read direction, from the data model.
      /// </summary>
      void Populate(ETK_XETK_DATA pOhi, EDeviceType deviceType, int iIndex, bool useHardwareFeatures);
      /// <summary>
      /// Builds the features from the current ModelData.
      /// </summary>
      void CreateModelConfigFeatures();

      // Prüfe die Konfiguration auf Plausibilität
      void PlausibilityCheck();
      /// <summary>
      /// Checks only the feature with the given key.
      /// </summary>
      void PlausibilityCheck(string strKey);

      /// <summary>
      /// Returns the ConfigFeature with the specified key. Returns null when the feature is not found.
      /// </summary>
      /// <param name="strKey">Key of the ConfigFeature</param>
      /// <returns>The ConfigFeature with the specified key, or null</returns>
      IConfigFeature GetConfigFeature(string strKey);

      /// <summary>
      /// Calculates in which Way the ConfigFeatures differ between this and the other instance
      /// </summary>
      /// <param name="other">The compared CongifFeatures</param>
      /// <returns>ConfigFeatureDifferenceType</returns>
      ConfigFeatureDifferenceType GetDifferenceType(IConfigFeatures other);

      /// <summary>
      /// Reset all features that are not logicals to the default value of the model, so that the might overwrite each other again.
      /// </summary>
      void SetConfigurationFeaturesToDefault(UserMode mode);

      /// <summary>
      /// When invoked, this method checks if any ConfigFeature in the configuration's ModelData has a different value than the default.
      /// </summary>
      /// <param name="mode">UserMode (Expert or Beginner), for which only the respective Config Features will be checked; none for no checks</param>
      /// <returns>True, if there are any differences to the default config feature, otherwise false</returns>
      bool HasDifferencesToDefault(UserMode mode);
   }
}
