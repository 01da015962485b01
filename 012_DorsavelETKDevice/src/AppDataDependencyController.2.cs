using Dorsavel.HWConfiguration.Framework;
using System;
using System.Collections.Generic;
using System.Xml;

namespace Dorsavel.ETKDevice
{
    /// <summary>
    /// Validates feature choices in the application info data model against the plausibility
    /// tables. It marks invalid combinations with a suggested nearest valid one and colours the
    /// affected fields.
    /// </summary>
    public class AppDataDependencyController : DependencyControllerBase
    {
        private ETKInitializerBase etkInitializer;
        private AppInfoItem appInfo;
        private VisualizationColor defaultColor;
        private VisualizationColor suggestedChangeColor;
        private VisualizationColor currentlyModifiedColor;
        private VisualizationColor disabledColor;

        public AppInfoItem AppInfo { get => appInfo; set => appInfo = value; }

        public AppDataDependencyController( ETKInitializerBase initializer )
            : base( initializer )
        {
            etkInitializer = initializer;

            // White is the normal background. It is also used behind a visible suggestion field,
            // whose text is drawn in the disabled grey.
            defaultColor = new VisualizationColor();
            defaultColor.red = 255;
            defaultColor.green = 255;
            defaultColor.blue = 255;

            // Light red marks a value field whose suggested change differs from its current value.
            suggestedChangeColor = new VisualizationColor();
            suggestedChangeColor.red = 255;
            suggestedChangeColor.green = 153;
            suggestedChangeColor.blue = 153;

            // Light yellow marks the field the user has just changed when its combination is
            // invalid.
            currentlyModifiedColor = new VisualizationColor();
            currentlyModifiedColor.red = 255;
            currentlyModifiedColor.green = 255;
            currentlyModifiedColor.blue = 155;

            // Grey is only used as the text colour of suggestion fields.
            disabledColor = new VisualizationColor();
            disabledColor.red = 160;
            disabledColor.green = 160;
            disabledColor.blue = 160;

        }

        /// <summary>
        /// Checks modified value
        /// </summary>
        /// <param name="dataModelXml">The XML data model.</param>
        /// <param name="xPath">The XML path of the modified value.</param>
        /// <param name="oldValue">The old item value.</param>
        /// <param name="suggestedChanges">The suggested changes.</param>
        /// <param name="visMediator">The GUI component (enable/disable etc.)</param>
        /// <returns>True if modified value is accepted, otherwise false.</returns>
        public override bool CheckValue( string dataModelXml, string xPath, string oldValue, ref ISuggestChanges suggestedChanges, ref IVisualizationMediator visMediator )
        {
            if( string.IsNullOrEmpty( dataModelXml ) )
            {
                throw new ArgumentException( XETKStringTable.EmptyDataModel );
            }

            if( string.IsNullOrEmpty( xPath ) )
            {
                throw new ArgumentException( XETKStringTable.EmptyXPath );
            }

            if( visMediator == null )
            {
                throw new ArgumentNullException( XETKStringTable.EmptyVisMediator );
            }

            // No check for ETK.
            if( appInfo == null || appInfo.PlausibilityTables == null )
            {
                // Without plausibility tables there is nothing to check. The model is then not
                // stored back either.
                return true;
            }

            // Extract the key of the params
            int startIndex = xPath.IndexOf( "KEY='" );
            // The key sits between "KEY='" and "']/VALUE". The 5 skips the length of "KEY='". For
            // example, with "KEY='" at index 10 and "']/VALUE" at index 18, the key starts at 15
            // and is 3 characters long.
            int endIndex = xPath.IndexOf( "']/VALUE" ) - startIndex - 5;

            string desiredFeature = xPath.Substring( startIndex + 5, endIndex );

            XmlDocument model = new XmlDocument();
            model.LoadXml( dataModelXml );

            // first extract current configuration
            ValidCombination currentCombination = new ValidCombination();
            // The current combination is read from the whole model, not only from the edited
            // parameter.
            currentCombination.InitializeFromHwcModel( model );
            ValidCombination matchingCombination = null;

            // first check all tables with feature checking
            PlausibilityTable affectedTable = null;
            bool featureFound = false;
            // Several tables may handle the same feature. The first one that holds a matching
            // combination wins. If none matches, affectedTable is the last table that handles the
            // feature, and the nearest combination is taken from that table.
            foreach( PlausibilityTable table in appInfo.PlausibilityTables.Tables )
            {
                // check if this is the correct table
                if( table.HandlesHWCFeature( desiredFeature ) )
                {
                    featureFound = true;
                    affectedTable = table;
                    // check if this is an acceptable combination
                    matchingCombination = table.GetMatchingValidCombination( currentCombination );
                    if( matchingCombination != null )
                    {
                        break;
                    }
                }
            }
            // If no table handles the edited feature, the result stays true and no fields are
            // recoloured.
            bool result = true;
            //this combination is not valid, we have to find a suitable one
            if( featureFound )
            {
                result = matchingCombination != null;
                // The table's Valid flag records the outcome.
                affectedTable.Valid = result;
                if( !result )
                {
                    // find nearest matching combination
                    // find best suiting combination
                    ValidCombination nearest = affectedTable.GetNearestCombination( currentCombination, desiredFeature );
                    // Update Visualization:
                    UpdateVisualizationNearestCombination( visMediator, model, nearest, desiredFeature );
                }
                else
                {
                    // remove all red signs, because there is a valid combination
                    UpdateVisualizationMatchingCombination( visMediator, model, matchingCombination );
                }

            }

            // The model is stored back even when only suggestion texts changed, so the suggestions
            // persist with the project.
            string xml = model.OuterXml;
            etkInitializer.SetAppInfoDataModel( xml );

            // The edit is always accepted. Invalid combinations are shown through the table flag
            // and the colouring, not through the return value.
            return true;
        }

        /// <summary>
        /// Checks modified data model, called from GUI e.g. when project is going to be saved
        /// </summary>
        /// <param name="dataModelXml">The XML data model.</param>
        /// <param name="suggestedChanges">The suggestion dictionary. To provide suggested changes (Element, Message)</param>
        /// <param name="visMediator">The GUI component (enable/disable etc.)</param>
        /// <returns>True if modified data model (Hardware configuration) is accepted, otherwise false.</returns>
        public override bool CheckDataModel( string dataModelXml, ref ISuggestChanges suggestedChanges, ref IVisualizationMediator visMediator )
        {
            // The whole model is always accepted here. Plausibility is handled per edit and in
            // UpdateDataModel.
            return true;
        }

        /// <summary>
        /// Updates the data model.
        /// </summary>
        /// <param name="dataModelXml">The current HWC parameter data model.</param>
        /// <param name="visMediator">The visualization mediator.</param>
        public void UpdateDataModel( string dataModelXml, ref IVisualizationMediator visMediator )
        {
            if( appInfo == null || appInfo.PlausibilityTables == null )
            {
                return;
            }

            // set to true. This will be checked in id there was an invalid combination found
            appInfo.PlausibilityTables.Valid = true;

            // load the data model in a XML document, so it can be modified more easily
            XmlDocument model = new XmlDocument();
            model.LoadXml( dataModelXml );

            //extract the current combination from the data model
            ValidCombination currentCombination = new ValidCombination();
            currentCombination.InitializeFromHwcModel( model );

            // check if the configuration is not valid, then set the nearest one 
            if( !appInfo.IsCombinationFeasible( currentCombination ) )
            {
                ValidCombination nearest = null;
                // find the best suiting combination
                foreach( PlausibilityTable table in appInfo.PlausibilityTables.Tables )
                {
                    // Passing null means no feature is treated as being edited, so any field may
                    // be changed.
                    nearest = table.GetNearestCombination( currentCombination, null );
                    if( nearest != null )
                    {
                        // found one 
                        break;
                    }
                }

                // there is a new combination found, so set it
                if( nearest != null )
                {
                    // update the model and save in Project
                    ApplyNearestCombination( visMediator, model, nearest );
                    //recreate the xml string from xml document
                    dataModelXml = model.OuterXml;
                    etkInitializer.SetAppInfoDataModel( dataModelXml );
                    return;
                }
            }

            // check if no suggestion change is there, then update the GUI so it will be user selected
            XmlNodeList list = model.SelectNodes( "ETK_XETK_HWC/DISPLAY_PARAMETERS/PARAMETER/SUGGESTED_CHANGE" );
            // Suggestions already present in the model take priority. Recomputing them happens
            // only when every SUGGESTED_CHANGE is empty.
            bool noDefaultChanges = true;
            foreach( XmlNode node in list )
            {
                if( !string.IsNullOrEmpty( node.InnerText ) )
                {
                    noDefaultChanges = false;
                    break;
                }
            }

            if( noDefaultChanges )
            {
                foreach( PlausibilityTable table in appInfo.PlausibilityTables.Tables )
                {
                    // check if there is a difference to the "matrix check "
                    ValidCombination matchingCombination = table.GetMatchingValidCombination( currentCombination );
                    // A table that already matches the current combination needs no suggestion.
                    if( matchingCombination != null )
                    {
                        // a valid combination was found, so no further checking here
                        continue;
                    }

                    // check if there is a difference to "nearest combination"
                    ValidCombination nearest = table.GetNearestCombination( currentCombination, null );
                    if( nearest != null )
                    {
                        // there is a nearest combination, but the GUI elements are not right marked,
                        // because they have not been saved after cancel of the modifications.
                        UpdateVisualizationNearestCombination( visMediator, model, nearest, null );

                        //recreate the xml string from xml document
                        dataModelXml = model.OuterXml;
                        etkInitializer.SetAppInfoDataModel( dataModelXml );
                        return;
                    }
                }

            }

            // correct the gui... 
            XmlNodeList paramsList = model.SelectNodes( "ETK_XETK_HWC/DISPLAY_PARAMETERS/PARAMETER" );

            // Colours every parameter only from the stored SUGGESTED_CHANGE text. Each parameter
            // must have both KEY and SUGGESTED_CHANGE child nodes.
            foreach( XmlNode node in paramsList )
            {
                // first extract key value
                string suggestedChange = node.SelectSingleNode( "SUGGESTED_CHANGE" ).InnerText;
                string key = node.SelectSingleNode( "KEY" ).InnerText;

                // Loading key/value
                string path = string.Format( "//ETK_XETK_HWC/DISPLAY_PARAMETERS/PARAMETER[KEY='{0}']/SUGGESTED_CHANGE", key );
                string path1 = string.Format( "//ETK_XETK_HWC/DISPLAY_PARAMETERS/PARAMETER[KEY='{0}']/VALUE", key );

                ControlElement sugg = visMediator.GetControlByDataModelRef( path );
                ControlElement readonlyElem = visMediator.GetControlByDataModelRef( path1 );

                // Any non-empty suggestion keeps the value field red and the suggestion field
                // visible.
                if( !string.IsNullOrEmpty( suggestedChange ) )
                {
                    if( sugg != null )
                    {
                        sugg.BackgroundColor = defaultColor;
                        sugg.ForegroundColor = disabledColor;
                        sugg.Visible = true;
                    }

                    if( readonlyElem != null )
                    {
                        readonlyElem.BackgroundColor = suggestedChangeColor;
                    }

                    // show a red exclamation mark in the Graphical UI
                    appInfo.PlausibilityTables.Valid = false;
                }
                else
                {
                    // Without a suggestion the value field returns to the default colour and the
                    // suggestion field is hidden.
                    if( readonlyElem != null )
                    {
                        readonlyElem.BackgroundColor = defaultColor;
                    }

                    if( sugg != null )
                    {
                        sugg.Visible = false;
                    }
                }
            }
        }

        /// <summary>
        /// Applies the nearest combination.
        /// </summary>
        /// <param name="visMediator">The visualize mediator.</param>
        /// <param name="model">The model.</param>
        /// <param name="nearest">The nearest combination.</param>
        private void ApplyNearestCombination( IVisualizationMediator visMediator, XmlDocument model, ValidCombination nearest )
        {
            // Writes every value of the combination straight into the model and clears its
            // suggestion. Each key must exist as a PARAMETER with VALUE and SUGGESTED_CHANGE
            // nodes.
            if( nearest != null )
            {
                foreach( KeyValuePair<string, string> pair in nearest.KeyValuePairs )
                {
                    // this modification is allowed, because this combination was checked by the HWC
                    // update the model and save in Project
                    string path = string.Format( "//ETK_XETK_HWC/DISPLAY_PARAMETERS/PARAMETER[KEY='{0}']/VALUE", pair.Key );
                    string path2 = string.Format( "//ETK_XETK_HWC/DISPLAY_PARAMETERS/PARAMETER[KEY='{0}']/SUGGESTED_CHANGE", pair.Key );

                    string featureName = RuntimeMessageHandler.GetResourceString( "AppInfo." + pair.Key );
                    string newValue = RuntimeMessageHandler.GetResourceString( "AppInfo." + pair.Value );
                    string oldValue = RuntimeMessageHandler.GetResourceString( "AppInfo." + model.SelectSingleNode( path ).InnerText );

                    // The old value is read from the model before it is overwritten.
                    model.SelectSingleNode( path ).InnerText = pair.Value;
                    model.SelectSingleNode( path2 ).InnerText = "";
                }
            }
        }

        /// <summary>
        /// Updates the visualization for the nearest combination that is provided.
        /// </summary>
        private void UpdateVisualizationNearestCombination( IVisualizationMediator visMediator, XmlDocument model, ValidCombination nearest, string desiredFeature )
        {
            if( nearest != null )
            {
                foreach( KeyValuePair<string, string> pair in nearest.KeyValuePairs )
                {
                    // Loading key/value
                    string xPath = string.Format( "//ETK_XETK_HWC/DISPLAY_PARAMETERS/PARAMETER[KEY='{0}']/VALUE", pair.Key );
                    string xPathSugg = string.Format( "//ETK_XETK_HWC/DISPLAY_PARAMETERS/PARAMETER[KEY='{0}']/SUGGESTED_CHANGE", pair.Key );

                    // translate the values
                    string featureName = RuntimeMessageHandler.GetResourceString( "AppInfo." + pair.Key );
                    string newValue = RuntimeMessageHandler.GetResourceString( "AppInfo." + pair.Value );
                    // The values are compared in their translated form, so two raw values that
                    // translate to the same text count as no change.
                    string oldValue = RuntimeMessageHandler.GetResourceString( "AppInfo." + model.SelectSingleNode( xPath ).InnerText );

                    // determine colors
                    if( pair.Key.Equals( desiredFeature ) )
                    {
                        // this is the currently modified value
                        ControlElement elem = visMediator.GetControlByDataModelRef( xPath );
                        if( elem != null )
                        {
                            elem.BackgroundColor = currentlyModifiedColor;
                        }

                        // Remove the suggestion string from the model
                        model.SelectSingleNode( xPathSugg ).InnerText = "";
                        elem = visMediator.GetControlByDataModelRef( xPathSugg );
                        if( elem != null )
                        {
                            elem.Visible = false;
                        }
                    }
                    else if( newValue.Equals( oldValue ) )
                    {
                        // this is no change at all
                        ControlElement elem = visMediator.GetControlByDataModelRef( xPath );
                        if( elem != null )
                        {
                            elem.BackgroundColor = defaultColor;
                        }

                        // Remove the suggestion string from the model
                        model.SelectSingleNode( xPathSugg ).InnerText = "";
                        elem = visMediator.GetControlByDataModelRef( xPathSugg );
                        if( elem != null )
                        {
                            elem.Visible = false;
                        }
                    }
                    else
                    {
                        VisualizationColor color = suggestedChangeColor;

                        // enter the suggestion in the model
                        model.SelectSingleNode( xPathSugg ).InnerText = newValue;
                        ControlElement controlElement = visMediator.GetControlByDataModelRef( xPathSugg );
                        if( controlElement != null )
                        {
                            controlElement.BackgroundColor = defaultColor;
                            controlElement.ForegroundColor = disabledColor;
                            controlElement.Visible = true;
                        }

                        controlElement = visMediator.GetControlByDataModelRef( xPath );
                        if( controlElement != null )
                        {
                            controlElement.BackgroundColor = color;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Updates the visualization in such a way, so that the matching combination is shown with the default color.
        /// </summary>
        private void UpdateVisualizationMatchingCombination( IVisualizationMediator visMediator, XmlDocument model, ValidCombination matchingCombination )
        {
            foreach( KeyValuePair<string, string> pair in matchingCombination.KeyValuePairs )
            {
                // Loading key/value
                string xPath = string.Format( "//ETK_XETK_HWC/DISPLAY_PARAMETERS/PARAMETER[KEY='{0}']/VALUE", pair.Key );
                ControlElement elem = visMediator.GetControlByDataModelRef( xPath );
                if( elem != null )
                {
                    elem.BackgroundColor = defaultColor;
                }

                // Loading key/value
                string xPathSugg = string.Format( "//ETK_XETK_HWC/DISPLAY_PARAMETERS/PARAMETER[KEY='{0}']/SUGGESTED_CHANGE", pair.Key );
                elem = visMediator.GetControlByDataModelRef( xPathSugg );
                if( elem != null )
                {
                    elem.Visible = false;
                }

                // Remove the suggestion string from the model
                model.SelectSingleNode( xPathSugg ).InnerText = "";
            }
        }

    }

}
