using DORSAVEL.XCT.BLC.Project;
using FunctionLibrary.SAFWrapping;
using System;
using System.Collections.Generic;

namespace DORSAVEL.XCT.GUI.RasterEditor
{
    /// <summary>
    /// Class that models as a dynamic property a feature key on the IConfigRaster BLC interface
    /// to allow display and manipulation on the Propertygrid
    /// </summary>
    internal class RasterConfigFeatureProperty : DynamicPropertyList
    {
        /// <summary>
        /// Field used to hold a reference to the Raster configuration passed to constructor
        /// </summary>
        readonly IConfigRaster m_data;

        /// <summary>
        /// Field used to store the key of the feature on the Dictionary on IConfigRaster to be changed through this property
        /// </summary>
        readonly string featureKey;

        /// <summary>
        /// Field used to store the default value for this feature (in case the key is missing on the Dictionary
        /// </summary>
        string defaultValue;

        /// <summary>
        /// Field used as a Dictionary to translate the enumerated value of the attribute to the string displayed on the grid
        /// </summary>
        Dictionary<string, string> valueToDisplay;

        /// <summary>
        /// Field used as a Dictionary to translate the string displayed on the grid to the enumerated value of the attribute
        /// </summary>
        Dictionary<string, string> displayToValue;

        /// <summary>
        /// Event to trigger by a refresh request if the attribute affects the editor performance estimation
        /// </summary>
        public event RefreshRequestDelegate RefreshRequest;

        /// <summary>
        /// Constructor for the class
        /// </summary>
        /// <param name="name">String to be displayed as the name of this feature</param>
        /// <param name="key">String with the key on the Dictionary on IConfigRaster to be managed by this feature</param>
        /// <param name="description">String to be displayed as the tooltip over this feature</param>
        /// <param name="category">String representing the category to which this feature property belong</param>
        /// <param name="tag">IConfigRaster used by this feature</param>
        /// <param name="readOnly">Boolean indicating if the property is read only</param>
        /// <param name="displayValues">List of strings with the values to be displayed by this property</param>
        /// <param name="values">List of strings with the enumerated values expected for the attribute on the BLC layer</param>
        public RasterConfigFeatureProperty(string name, String key, string description, string category, IConfigRaster tag, bool readOnly, List<string> displayValues, List<string> values) : base(name, description, category, tag, readOnly, displayValues)
        {
            // The maps must be filled here, since GetValue and SetValue both index them without
            // checks.
            m_data = tag;
            featureKey = key;
            PopulateStringMaps(values, displayValues);
            
        }

        /// <summary>
        /// Method to populate the Dictionaries with the enumerated attribute values and the associated strings to be displayed
        /// </summary>
        /// <param name="values">List of strings with the enumerated values expected for the attribute on the BLC layer</param>
        /// <param name="displayValues">List of strings with the values to be displayed by this property</param>
        private void PopulateStringMaps(List<string> values, List<string> displayValues)
        {
            // Values and displayValues are paired by index, so displayValues must be at least as
            // long as values and both lists free of duplicates, or Add throws. For example, values
            // ["0","1"] with ["Off","On"] gives "1"↔"On".
            valueToDisplay = new Dictionary<string, string>();
            displayToValue = new Dictionary<string, string>();
            // The first stored value is the default used when the feature key is absent; an empty
            // list throws here.
            defaultValue = values[0];
            for (int i = 0; i < values.Count; i++)
            {
                valueToDisplay.Add(values[i], displayValues[i]);
                displayToValue.Add(displayValues[i], values[i]);
            }
        }

        /// <summary>
        /// Method that gets the value of the RasterFeature from the RasterFeatures Dictionary
        /// If the key doesn't exist, the default value is used.
        /// </summary>
        public override object GetValue(object component)
        {
            // A stored value missing from the map throws KeyNotFoundException, so every value the
            // configuration can hold must be listed in values.
            return valueToDisplay[m_data.GetRasterFeature(featureKey, defaultValue)];
        }

        /// <summary>
        /// Method that sets the value of the feature on the Dictionary on IConfigRaster represented
        /// by its key on this property object.
        /// </summary>
        /// <param name="component">The Raster configuration node selected on the Raster tree view</param>
        /// <param name="value">The value selected on the combobox</param>
        public override void SetValue(object component, object value)
        {
            var displayValue = value.ToString();
            // A display string not in the list throws; the true argument is passed on to
            // SetRasterFeature unchanged.
            m_data.SetRasterFeature(featureKey, displayToValue[displayValue], true);
            base.SetValue(component, value);
        }
    }
}
