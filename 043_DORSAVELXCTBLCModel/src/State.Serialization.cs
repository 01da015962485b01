using System.Xml;

namespace DORSAVEL.XCT.BLC.Model
{
    /// <summary>
    /// This part of the partial State class loads the state from xml
    /// </summary>
    public partial class State
    {
        /// <summary>
        /// The method loads the current state with the data 
        /// that is within the given parameter
        /// </summary>
        /// <param name="element">Input Xml parameter</param>
        public void Load(XmlElement element)
        {
            // Values are read first and separately, because every Value child goes into theValues,
            // while the loop below handles the other child names.
            LoadValues(element);

            foreach (XmlNode node in element.ChildNodes)
            {
                string nodeName = node.Name;
                // This is a separate if, not part of the else-if chain below, so a Name node also
                // gets checked against the later branches; none of them match it.
                if (nodeName == "Name")
                {
                    //Load internal name
                    this.name = node.InnerText;
                }
                if (nodeName == "A2LEnabled")
                {
                        // bool.Parse accepts only "True" or "False" in any letter case and throws
                        // on anything else.
                        A2LEnabled = bool.Parse(node.InnerText);
                }
                else if (nodeName == "TriggerAddressValidation")
                {
                        TriggerAddressValidation = bool.Parse(node.InnerText);
                }
                else if (nodeName == "HardwareFeatures")
                {
                    
                        LoadHardwareFeatures((XmlElement)node);
                    
                }
                else if (nodeName == "Feature")
                {
                    this.Feature = new Feature();
                    this.Feature.Load((XmlElement)node);
                }

                    // Strange nodeName and type for the class ConfigFeatureXetk, so it is manually assigned
                    // see IState 
                else if (nodeName == "XETK" || nodeName == "FETK") 
                {
                    this.XETK = new ConfigFeatureXetk();
                    this.XETK.Load(nodeName,(XmlElement)node);
                }
                else if (nodeName == "Mcu")
                {
                    this.mcu = new ConfigFeatureMcu();
                    this.mcu.Load((XmlElement)node);
                }
            }
        }

        /// <summary>
        /// Parameter is the root node of the given input xml element
        /// </summary>
        private void LoadValues(XmlElement root)
        {
            // Only direct Value children are selected. With none, theValues becomes an empty
            // array, and the Value property then throws on index 0.
            var doc = root;
            var valueNodes = doc.SelectNodes("Value");
            this.theValues = new string[valueNodes.Count];
            for (int i = 0; i < valueNodes.Count; i++)
            {
                this.theValues[i] = valueNodes[i].InnerText;
            }
        }

        /// <summary>
        /// Children with other names are skipped. An element with no HardwareFeature children gives
        /// null, not an empty array.
        /// </summary>
        private void LoadHardwareFeatures(XmlElement node)
        {
            System.Collections.Generic.List<IHardwareFeature> list = new System.Collections.Generic.List<IHardwareFeature>();
            foreach (XmlNode hardwareFeatureNode in node.ChildNodes)
            {
                if (hardwareFeatureNode.Name == "HardwareFeature")
                {
                    IHardwareFeature hardwareFeature = new HardwareFeature();
                    hardwareFeature.Load((XmlElement)hardwareFeatureNode);
                    list.Add(hardwareFeature);
                }
            }
            // Null instead of an empty array, so GetHardwareFeatureValue and other readers must
            // check for null.
            if (list.Count > 0)
                this.HardwareFeatures = list.ToArray();
            else
                this.HardwareFeatures = null;
        }
    }
}
