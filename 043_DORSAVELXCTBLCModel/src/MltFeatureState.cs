/*
 * Holds one key and value pair of a feature combination. Load requires both the Key and the Value
 * child, since each is read without a null check and a missing one throws.
 */
using System;
using System.Xml;

namespace DORSAVEL.XCT.BLC.Model
{
    public class MltFeatureState : IMltFeatureState
    {
        private String featureKey;
        private String featureValue;

        public String FeatureKey
        {
            get
            {
                return featureKey;
            }
        }

        public String FeatureValue
        {
            get
            {
                return featureValue;
            }
        }

        public void Load(XmlNode root)
        {
            featureKey = root.SelectSingleNode("Key").InnerText;
            featureValue = root.SelectSingleNode("Value").InnerText;
        }
    }
}
