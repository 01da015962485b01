using System.Xml;
using System;
using System.Collections.Generic;

namespace Dorsavel.ETKDevice
{
    /// <summary>
    /// Represents a valid whole feature combination
    /// </summary>
    /// <remarks>
    /// This combination may be the combination currently active, described in the hw config model...
    /// </remarks>
    public class ValidCombination
    {
        private Dictionary<string, string> keyValuePairs = new Dictionary<string, string>();

        /// <summary>
        /// Contains the key/value pairs that belong to this combination
        /// </summary>
        public Dictionary<string, string> KeyValuePairs
        {
            get { return keyValuePairs; }
        }

        /// <summary>
        /// Initializes the combination from a given hw config model
        /// </summary>
        /// <param name="doc">the hw config model document/</param>
        public void InitializeFromHwcModel(XmlDocument doc)
        {
            XmlNodeList paramNodes = doc.SelectNodes("ETK_XETK_HWC/DISPLAY_PARAMETERS/PARAMETER");
            foreach (XmlNode paramNode in paramNodes)
            {
                // Dictionary.Add throws on a duplicate KEY. A missing KEY or VALUE child throws
                // NullReferenceException.
                keyValuePairs.Add(paramNode.SelectSingleNode("KEY").InnerText,
                    paramNode.SelectSingleNode("VALUE").InnerText);
            }
        }

        /// <summary>
        /// Gets the value for the desirex key
        /// </summary>
        /// <param name="key">the desired key</param>
        /// <returns>the matching value</returns>
        public string GetValue(string key)
        {
            if (!keyValuePairs.ContainsKey(key))
                return null;

            return keyValuePairs[key];
        }

        /// <summary>
        /// Gets the value for the desirex key. Sets a default value if 
        /// the desired key, is not contained, yet
        /// </summary>
        /// <param name="key">the desired key</param>
        /// <param name="defaultValue">the value to be set for the given key</param>
        /// <returns>the matching value</returns>
        public string GetValue(string key, string defaultValue)
        {
            // Unlike SetValue, this never overwrites a value that is already there.
            if (!keyValuePairs.ContainsKey(key))
                keyValuePairs.Add(key, defaultValue);

            return GetValue(key);
        }

        /// <summary>
        ///  Sets the value for the desirex key. 
        /// </summary>
        /// <param name="key">the desired key</param>
        /// <param name="value">the value to be set</param>
        public void SetValue(string key, string value)
        {
            if (keyValuePairs.ContainsKey(key))
                keyValuePairs[key] = value;
            else
                keyValuePairs.Add(key, value);
        }

        /// <summary>
        /// Loads the combination from xml
        /// </summary>
        /// <param name="node">the xml node containing the combination section</param>
        public void Load(XmlNode node)
        {
            keyValuePairs.Clear();
            XmlNodeList validStateNodes = node.SelectNodes("ValidState");
            foreach (XmlNode validStateNode in validStateNodes)
            {

                string key = validStateNode.SelectSingleNode("Key").InnerText;
                string value = validStateNode.SelectSingleNode("Value").InnerText;
                // Duplicate keys do not throw here, because the last ValidState wins.
                SetValue(key, value);
            }
        }

        /// <summary>
        ///  Gets the number of differences to the given comparance-combination
        /// </summary>
        /// <param name="other">the combination to be compared with</param>
        /// <param name="desiredFeature">feature that is EXCEPTED from the comparison</param>
        /// <returns>the number of different key/value pairs</returns>
        public int GetDifferencesTo(ValidCombination other, string desiredFeature)
        {
            int differenceCount = 0;
            foreach (KeyValuePair<string, string> curKeyValuePair in other.KeyValuePairs)
            {
                if (curKeyValuePair.Key.Equals(desiredFeature)
                     || (!keyValuePairs.ContainsKey(curKeyValuePair.Key)))
                    continue;
                if (!curKeyValuePair.Value.Equals(keyValuePairs[curKeyValuePair.Key]))
                    differenceCount++;
            }
            return differenceCount;
        }
    }
}
