using System;
using System.Xml;

namespace Dorsavel.ETKDevice
{
    /// <summary>
    /// Defines the ETK specific DependencyController.
    /// </summary>
    /// <typeparam name="TDeviceType">Determines the specific device tpye like XETK/ AXETK</typeparam>
    public class AppDataDependencyController<TDeviceType> : Dorsavel.HWConfiguration.Framework.DependencyControllerBase
    {

        #region Fields
        /// <summary>
        /// ETKInitializerBase object handlign the dependency controller.
        /// </summary>
        private readonly ETKInitializerBase<TDeviceType> etkInitializer;

        /// <summary>
        /// VisualizationColor for a default setting
        /// </summary>
        private readonly Dorsavel.HWConfiguration.Framework.VisualizationColor defaultColor;
        /// <summary>
        /// VisualizationColor for suggested change setting.
        /// </summary>
        private readonly Dorsavel.HWConfiguration.Framework.VisualizationColor suggestedChangeColor;

        /// <summary>
        /// VisualizationColor for currently modified setting.
        /// </summary>
        private readonly Dorsavel.HWConfiguration.Framework.VisualizationColor currentlyModifiedColor;

        /// <summary>
        /// VisualizationColor for the disabled setting.
        /// </summary>
        private readonly Dorsavel.HWConfiguration.Framework.VisualizationColor disabledColor;
        #endregion


        #region Properties
        /// <summary>
        /// AppInfo object that is asociated with the dependency controller initializer.
        /// </summary>
        public AppInfoItem AppInfo { get; set; }
        #endregion

        #region constructor
        /// <summary>
        /// Constructor to initialize the default, suggest changes and currentlyModified colors.
        /// </summary>
        /// <param name="initializer">ETKInitialiser object.<value>Not null</value></param>
        public AppDataDependencyController(ETKInitializerBase<TDeviceType> initializer) : base(initializer)
        {
            // The typed initializer is kept so that device selection handling and
            // SetAppInfoDataModel can be reached; the base class receives the same object.
            etkInitializer = initializer;

            //Default Color
            defaultColor = new Dorsavel.HWConfiguration.Framework.VisualizationColor();
            // White marks a value that needs no attention; it is also the background of visible
            // comment controls.
            defaultColor.red = 255;
            defaultColor.green = 255;
            defaultColor.blue = 255;
            //Suggested Change Color
            suggestedChangeColor = new Dorsavel.HWConfiguration.Framework.VisualizationColor();
            // A light red marks values the plausibility tables propose to change.
            suggestedChangeColor.red = 255;
            suggestedChangeColor.green = 153;
            suggestedChangeColor.blue = 153;
            //Currently Modified Color
            currentlyModifiedColor = new Dorsavel.HWConfiguration.Framework.VisualizationColor();
            // A light yellow marks the value the user has just changed.
            currentlyModifiedColor.red = 255;
            currentlyModifiedColor.green = 255;
            currentlyModifiedColor.blue = 155;
            //Disabled Color
            disabledColor = new Dorsavel.HWConfiguration.Framework.VisualizationColor();
            // Grey is used as the text colour of suggestion comments.
            disabledColor.red = 160;
            disabledColor.green = 160;
            disabledColor.blue = 160;
        }
        #endregion

        /// <summary>
        /// Checks the plausibility of a single value input.
        /// </summary>
        /// <param name="dataModelXml">data model to be checked. <value>Not null or Empty and a valid xml.
        /// Must contain all values of all features of all models.</value></param>
        /// <param name="xPath">XPath to the row of the feature and the value which was changed. <value>Not null or Empty</value></param>
        /// <param name="oldValue">The former value of this feature. <value>May be null for None_Initialization</value></param>
        /// <param name="suggestedChanges">Collection of suggested changes to the feature which was changed. Each entry
        /// contains an xpath to a feature and a string containing the suggested new value XML operator to be used is "|".</param>
        /// <param name="visMediator">The visualization interface.</param>
        /// <returns>True if the input is plausible, false otherwise.</returns>
        public override bool CheckValue(string dataModelXml, string xPath, string oldValue, ref Dorsavel.HWConfiguration.Framework.ISuggestChanges suggestedChanges, ref Dorsavel.HWConfiguration.Framework.IVisualizationMediator visMediator)
        {
            // The device selection handler runs before the argument checks, so a selection change
            // it accepts returns true even for an empty data model or xPath.
            if ( etkInitializer.DeviceConfigModelHandler != null &&
                 etkInitializer.DeviceConfigModelHandler.ApplyDeviceSelectionChange( dataModelXml, xPath, oldValue )  )
            {
                return true;
            }

            if (string.IsNullOrEmpty(dataModelXml))
            {
                throw new ArgumentException(XETKStringTable.EmptyDataModel);
            }
            if (string.IsNullOrEmpty(xPath))
            {
                throw new ArgumentException(XETKStringTable.EmptyXPath);
            }
            if (visMediator == null)
            {
                throw new ArgumentNullException(XETKStringTable.EmptyVisMediator);
            }
            // Without plausibility tables there is nothing to check against, so every input counts
            // as plausible.
            if (AppInfo == null || AppInfo.PlausibilityTables == null)
            {
                return true;
            }

            // Takes the text between "KEY='" and the following "']/VALUE"; the offset 5 is the
            // length of "KEY='". Example: for "...[KEY='Mode']/VALUE", keyStart points at "K",
            // keyLength = 4 and tmpFeature = "Mode". If either marker is absent, IndexOf returns
            // -1 and Substring throws.
            int keyStart = xPath.IndexOf("KEY='");
            int keyLength = xPath.IndexOf("']/VALUE") - keyStart - 5;
            string tmpFeature = xPath.Substring(keyStart + 5, keyLength);
            XmlDocument model = new XmlDocument();
            model.LoadXml(dataModelXml);

            ValidCombination valComb = new ValidCombination();
            valComb.InitializeFromHwcModel(model);

            ValidCombination matchingCombination = null;
            PlausibilityTable desiredTable = null;
            bool foundTableForFeature = false;
            // The loop stops at the first table for the feature that holds a matching combination.
            // If none matches, desiredTable ends up as the last table that handles the feature,
            // and only that table is marked invalid and used to find the nearest combination.
            foreach (PlausibilityTable table in AppInfo.PlausibilityTables.Tables)
            {
                if (table.HandlesHWCFeature(tmpFeature))
                {
                    foundTableForFeature = true;
                    desiredTable = table;
                    matchingCombination = table.GetMatchingValidCombination(valComb);
                    if (matchingCombination != null)
                    {
                        break;
                    }
                }
            }

            bool valid = true;
            if (foundTableForFeature)
            {
                // desiredTable cannot be null here, because foundTableForFeature is set only
                // together with it.
                valid = (matchingCombination != null);
                desiredTable.Valid = valid;
                if (!valid)
                {
                    //Change something
                    ValidCombination nearestCombination = desiredTable.GetNearestCombination(valComb, tmpFeature);
                    UpdateVisualizationNearestCombination(visMediator, model, nearestCombination, tmpFeature);
                }
                else
                {
                    UpdateVisualizationMatchingCombination(visMediator, model, matchingCombination);
                }
            }
            else
            {
                // Features with no plausibility table are checked only when their selection type
                // is Input; all other features pass unchecked. The name is compared
                // case-insensitively, whereas the table lookups compare keys as given.
                HWCOptionsFeature valueFeature = Array.Find(AppInfo.Contents.HWCOptions.Features, f => f.Name.Equals(tmpFeature, StringComparison.OrdinalIgnoreCase));
                if (valueFeature != null && valueFeature.SelectionType == SelectionType.Input)
                {
                    uint value;
                    // A value that is not a non-negative integer within the uint range, including
                    // an empty value or one that overflows, is rejected before any range check and
                    // leaves LastErrorMessage unchanged.
                    if (!uint.TryParse(valComb.GetValue(tmpFeature), out value))
                    {
                        return false;
                    }
                    string FeatureName = RuntimeMessageHandler.GetResourceString("AppInfo." + tmpFeature);
                    // Each bound applies only when its Specified flag is set, so a missing bound
                    // never limits the value. The maximum is checked first, so only one message is
                    // set per call.
                    if (valueFeature.InputMaxRangeSpecified && value > valueFeature.InputMaxRange)
                    {
                        string msgMax = RuntimeMessageHandler.GetResourceString("AppInfo.ValueTooBig");
                        LastErrorMessage = string.Format(msgMax, FeatureName, valueFeature.InputMaxRange);
                        return false;
                    }
                    if (valueFeature.InputMinRangeSpecified && value < valueFeature.InputMinRange)
                    {
                        string msgMin = RuntimeMessageHandler.GetResourceString("AppInfo.ValueTooSmall");
                        LastErrorMessage = string.Format(msgMin, FeatureName, valueFeature.InputMinRange);
                        return false;
                    }
                }
            }
            // The model may have been changed by the visualization helpers, which write comment
            // texts, so it is serialized and stored on the initializer. Assigning to the parameter
            // itself does not reach the caller.
            dataModelXml = model.OuterXml;
            etkInitializer.SetAppInfoDataModel(dataModelXml);
            return true;
        }

        /// <summary>
        /// Checks the plausibility for all features in a whole device configuration (data model).
        /// </summary>
        /// <param name="dataModelXml">data model to be checked. May be null in some modules</param>
        /// <param name="visMediator">Interface for visualization of suggested changes.</param>
        /// <param name="suggestedChanges">Suggested change proposals per feature.</param>
        /// <returns>True if data model is plausible, false otherwise.</returns>
        public override bool CheckDataModel(string dataModelXml, ref Dorsavel.HWConfiguration.Framework.ISuggestChanges suggestedChanges, ref Dorsavel.HWConfiguration.Framework.IVisualizationMediator visMediator)
        {
            // A whole data model always counts as plausible here.
            return true;
        }

        /// <summary>
        /// Updates the data model according to the plausibility tables. If the combination is not feasible, the nearest
        /// valid combination is applied. Additional controls are shown or hidden.
        /// </summary>
        /// <param name="dataModelXml">Data model cotaining all configuration data.</param>
        /// <param name="visMediator">The visualization interface.</param>
        public void UpdateDataModel(string dataModelXml, ref Dorsavel.HWConfiguration.Framework.IVisualizationMediator visMediator)
        {
            // This starts out valid and is set to false below for each parameter that still
            // carries a suggested-change comment.
            AppInfo.PlausibilityTables.Valid = true;

            XmlDocument model = new XmlDocument();
            model.LoadXml(dataModelXml);
            ValidCombination valComb = new ValidCombination();
            valComb.InitializeFromHwcModel(model);
            // When the whole combination is not feasible, the first table that yields a nearest
            // combination has its values written straight into the model, and the method returns
            // without recolouring any controls.
            if (!AppInfo.IsCombinationFeasible(valComb))
            {
                ValidCombination nearestCombination = null;
                foreach (PlausibilityTable table in AppInfo.PlausibilityTables.Tables)
                {
                    nearestCombination = table.GetNearestCombination(valComb, null);
                    if (nearestCombination != null)
                    {
                        break;
                    }
                }
                if (nearestCombination != null)
                {
                    ApplyNearestCombination(visMediator, model, nearestCombination);
                    dataModelXml = model.OuterXml;
                    etkInitializer.SetAppInfoDataModel(dataModelXml);
                    return;
                }
            }
            //Check if comments are there and set the generic values.
            XmlNodeList comments = model.SelectNodes("ETK_XETK_HWC/DISPLAY_PARAMETERS/PARAMETER/SUGGESTED_CHANGE");
            // Generic suggestions are computed only when no comment is present yet. This keeps
            // existing suggestions from being overwritten. An empty node list also counts as all
            // empty.
            bool allCommentsEmpty = true;
            foreach (XmlNode comment in comments)
            {
                if (!string.IsNullOrEmpty(comment.InnerText))
                {
                    allCommentsEmpty = false;
                    break;
                }
            }
            if (allCommentsEmpty)
            {
                foreach (PlausibilityTable table in AppInfo.PlausibilityTables.Tables)
                {
                    // Only the first table without a match that has a nearest combination is
                    // shown. The other tables are left for a later call.
                    if (table.GetMatchingValidCombination(valComb) == null)
                    {
                        ValidCombination nearestCombination = table.GetNearestCombination(valComb, null);
                        if (nearestCombination != null)
                        {
                            UpdateVisualizationNearestCombination(visMediator, model, nearestCombination, null);
                            dataModelXml = model.OuterXml;
                            etkInitializer.SetAppInfoDataModel(dataModelXml);
                            return;
                        }
                    }
                }
            }
            // Each PARAMETER must have SUGGESTED_CHANGE and KEY child nodes, otherwise
            // SelectSingleNode returns null and InnerText throws.
            foreach (XmlNode feature in model.SelectNodes("ETK_XETK_HWC/DISPLAY_PARAMETERS/PARAMETER"))
            {
                string comment = feature.SelectSingleNode("SUGGESTED_CHANGE").InnerText;
                string keyName = feature.SelectSingleNode("KEY").InnerText;
                string commentXPath = string.Format(AppInfoItem.XPathAppDataComment, keyName);
                string valueXPath = string.Format(AppInfoItem.XPathAppDataFeatureValue, keyName);
                Dorsavel.HWConfiguration.Framework.ControlElement commentControl = visMediator.GetControlByDataModelRef(commentXPath);
                Dorsavel.HWConfiguration.Framework.ControlElement valueControl = visMediator.GetControlByDataModelRef(valueXPath);
                // A non-empty comment means a change is still pending. The comment is shown greyed
                // on a white background, and the value is shown in the suggested-change colour.
                if (!string.IsNullOrEmpty(comment))
                {
                    if (commentControl != null)
                    {
                        commentControl.BackgroundColor = defaultColor;
                        commentControl.ForegroundColor = disabledColor;
                        commentControl.Visible = true;
                    }
                    if (valueControl != null)
                    {
                        valueControl.BackgroundColor = suggestedChangeColor;
                    }
                    AppInfo.PlausibilityTables.Valid = false;
                }
                else
                {
                    if (valueControl != null)
                    {
                        valueControl.BackgroundColor = defaultColor;
                    }
                    if (commentControl != null)
                    {
                        commentControl.Visible = false;
                    }
                }
            }
        }

        /// <summary>
        /// Apply and visualize the values oft he given nearest combination
        /// </summary>
        /// <param name="visMediator">Intreface to visulaize the vlaues in the UI.</param>
        /// <param name="model">Xml model reflecting all hardware contetn (data model).</param>
        /// <param name="nearest">Nearest valid combination</param>
        private void ApplyNearestCombination(Dorsavel.HWConfiguration.Framework.IVisualizationMediator visMediator, XmlDocument model, ValidCombination nearest)
        {
            if (nearest != null)
            {
                //Take over new values.
                foreach (System.Collections.Generic.KeyValuePair<string, string> pair in nearest.KeyValuePairs)
                {
                    // The variable names are swapped relative to the format strings used:
                    // commentXPath holds the value path and valueXPath holds the comment path. The
                    // effect is that each value is set to the nearest combination and its comment
                    // is cleared.
                    string commentXPath = string.Format(AppInfoItem.XPathAppDataFeatureValue, pair.Key);
                    string valueXPath = string.Format(AppInfoItem.XPathAppDataComment, pair.Key);
                    model.SelectSingleNode(commentXPath).InnerText = pair.Value;
                    model.SelectSingleNode(valueXPath).InnerText = "";
                }
            }
        }

        /// <summary>
        /// Update the visulization of the nearest combination to get a valid settings based on the user designated change.
        /// </summary>
        /// <param name="visMediator">Interface to the UI.</param>
        /// <param name="model">Xml model of the hardware content (data model).</param>
        /// <param name="nearest">Nearest valid combination</param>
        /// <param name="desiredFeature">Feature which the user changed.</param>
        private void UpdateVisualizationNearestCombination(Dorsavel.HWConfiguration.Framework.IVisualizationMediator visMediator, XmlDocument model, ValidCombination nearest, string desiredFeature)
        {
            if (nearest != null)
            {
                foreach (System.Collections.Generic.KeyValuePair<string, string> pair in nearest.KeyValuePairs)
                {
                    string valueXPath = string.Format(AppInfoItem.XPathAppDataFeatureValue, pair.Key);
                    string commentXPath = string.Format(AppInfoItem.XPathAppDataComment, pair.Key);
                    // Both values are compared through their resource strings, so two raw values
                    // with the same display text count as equal. The comparison uses ordinal
                    // equality.
                    string genericValueOfPairForDisplay = RuntimeMessageHandler.GetResourceString("AppInfo." + pair.Value);
                    string genrericCurrentValueForDisplay = RuntimeMessageHandler.GetResourceString("AppInfo." + model.SelectSingleNode(valueXPath).InnerText);
                    // desiredFeature may be null, as it is from UpdateDataModel; Equals(null) is
                    // then false, so no entry is treated as the user's own change.
                    if (pair.Key.Equals(desiredFeature))
                    {
                        //Handle user designated value
                        Dorsavel.HWConfiguration.Framework.ControlElement controlElement = visMediator.GetControlByDataModelRef(valueXPath);
                        if (controlElement != null)
                        {
                            controlElement.BackgroundColor = currentlyModifiedColor;
                        }
                        model.SelectSingleNode(commentXPath).InnerText = "";
                        controlElement = visMediator.GetControlByDataModelRef(commentXPath);
                        if (controlElement != null)
                        {
                            controlElement.Visible = false;
                        }
                    }
                    else if (genericValueOfPairForDisplay.Equals(genrericCurrentValueForDisplay))
                    {
                        //Handle currently active values.
                        Dorsavel.HWConfiguration.Framework.ControlElement controlElement = visMediator.GetControlByDataModelRef(valueXPath);
                        if (controlElement != null)
                        {
                            controlElement.BackgroundColor = defaultColor;
                        }
                        model.SelectSingleNode(commentXPath).InnerText = "";
                        controlElement = visMediator.GetControlByDataModelRef(commentXPath);
                        if (controlElement != null)
                        {
                            controlElement.Visible = false;
                        }
                    }
                    else
                    {
                        //Handle suggested values.
                        Dorsavel.HWConfiguration.Framework.VisualizationColor backgroundColor = suggestedChangeColor;
                        // The display text of the proposed value is stored as the comment. A
                        // non-empty comment is what UpdateDataModel later reads as a pending
                        // suggestion.
                        model.SelectSingleNode(commentXPath).InnerText = genericValueOfPairForDisplay;
                        Dorsavel.HWConfiguration.Framework.ControlElement controlElement = visMediator.GetControlByDataModelRef(commentXPath);
                        if (controlElement != null)
                        {
                            controlElement.BackgroundColor = defaultColor;
                            controlElement.ForegroundColor = disabledColor;
                            controlElement.Visible = true;
                        }
                        controlElement = visMediator.GetControlByDataModelRef(valueXPath);
                        if (controlElement != null)
                        {
                            controlElement.BackgroundColor = backgroundColor;
                        }

                    }
                }
            }
        }

        /// <summary>
        /// Resets every feature of a matching combination: default background, hidden comment
        /// control, and an empty comment in the model. matchingCombination must not be null.
        /// </summary>
        private void UpdateVisualizationMatchingCombination(Dorsavel.HWConfiguration.Framework.IVisualizationMediator visMediator, XmlDocument model, ValidCombination matchingCombination)
        {
            foreach (System.Collections.Generic.KeyValuePair<string, string> pair in matchingCombination.KeyValuePairs)
            {
                string valueXPath = string.Format(AppInfoItem.XPathAppDataFeatureValue, pair.Key);
                Dorsavel.HWConfiguration.Framework.ControlElement controlElement = visMediator.GetControlByDataModelRef(valueXPath);
                if (controlElement != null)
                {
                    controlElement.BackgroundColor = defaultColor;
                }

                //hide additional comment if present.
                string commentXPath = string.Format(AppInfoItem.XPathAppDataComment, pair.Key);
                controlElement = visMediator.GetControlByDataModelRef(commentXPath);
                if (controlElement != null)
                {
                    controlElement.Visible = false;
                }

                //Reset comments.
                model.SelectSingleNode(commentXPath).InnerText = "";
            }
        }
    }
}
