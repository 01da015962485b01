using System.Collections.Generic;
using System.Globalization;

namespace DORSAVEL.XCT.BLC.Model
{
    using System;
    using System.Xml;

    /// <summary>
    /// Defines one config feature. A hardware feature is a key and a value which can uniquely identify a "state" that
    /// the device has.
    /// </summary>
    public class ConfigFeature : IConfigFeature
    {
        private string nameField;

        private string keyField;

        private Type typeField;

        private bool isHiddenField;

        private bool isExtendedField;

        private IRelatedConfigFeature[] relatedConfigFeatures;
        private IState[] _states = new IState[0];
        private IState numericState;
        private INumericInfo numericInfo;
        private IArrayInfo arrayInfo;

        /// <summary>
        /// Builds the single State object that GetState reuses for NumericTextInput features. It
        /// starts with the value "0" and one empty Values slot.
        /// </summary>
        public ConfigFeature()
        {
          numericState = new State(this);
          numericState.Values = new string[1];
          numericState.Value = "0";
          numericState.Feature = new Feature();
          // The flags are copied here, before Load runs, so they always hold the default false.
          // Setting IsHidden or IsExtended later does not reach this Feature.
          numericState.Feature.IsExtended = this.isExtendedField;
          numericState.Feature.IsHidden = this.isHiddenField;
        }

        public string Name
        {
            get { return this.nameField; }
            set { this.nameField = value; }
        }

        public string Key
        {
            get { return this.keyField; }
            set { this.keyField = value; }
        }

        public Type Type
        {
            get { return this.typeField; }
            set { this.typeField = value; }
        }

        public bool IsHidden
        {
            get { return this.isHiddenField; }
            set { this.isHiddenField = value; }
        }

        public bool IsExtended
        {
            get { return this.isExtendedField; }
            set { this.isExtendedField = value; }
        }

        public bool IsPureDisplayFeature
        {
            get { return typeField == Type.DisplayOnly; }
        }

        /// <summary>
        /// Set only from the SoftwareScope element. Such features are skipped by
        /// GetVerificationRelevantKeys.
        /// </summary>
        public bool IsSoftwareScopeFeature { get; private set; }

        public bool IsReservedFeature
        {
            // Case-insensitive prefix test. This throws if Key was never loaded and is still null.
            get { return keyField.StartsWith("Reserved", StringComparison.InvariantCultureIgnoreCase); }
        }

        public IRelatedConfigFeature[] RelatedConfigFeatures
        {
            get { return relatedConfigFeatures; }
            set { relatedConfigFeatures = value; }
        }

        public IState[] States
        {
            get { return _states; }
            set { _states = value; }
        }

        public INumericInfo NumericInfo
        {
            get
            {
                return numericInfo;
            }
            set
            {
                numericInfo = value;
            }
        }

        public IArrayInfo ArrayInfo
        {
            get
            {
                return arrayInfo;
            }
            set
            {
                arrayInfo = value;
            }
        }

        /// <summary>
        /// Returns the input unchanged when there are no states or no state matches. Otherwise it
        /// returns the state's resource string, or the raw state name when the resource lookup is
        /// empty.
        /// </summary>
        public string GetDisplayValue(string strDataValue)
        {
            if (States == null || (States.Length == 0))
            {
                return strDataValue;
            }
            string strDisplayVal = strDataValue;
            foreach (IState state in States)
            {
                if (state.Value.Equals(strDataValue, StringComparison.CurrentCultureIgnoreCase))
                {
                    string resolvedName = ServiceProxy.ResourceService.LoadString(state.Name);
                    if (!string.IsNullOrEmpty(resolvedName))
                    {
                        strDisplayVal = resolvedName;
                        break;
                        }
                    strDisplayVal = state.Name;
                    break;
                }
            }
            return strDisplayVal;
        }

        /// <summary>
        /// Give the Value for a given DisplayValue.The method works fine if the displayValue is a resource else
        /// Give always a empty string.
        /// </summary>
        /// <param name="strDisplayValue">Display Value</param>
        /// <returns>Datavalue</returns>
        public string GetDataValue(string strDisplayValue)
        {
            // A state matches on either its resolved resource string or its raw name. The first
            // match wins, and no match gives an empty string.
            foreach (IState state in States)
            {
                if (ServiceProxy.ResourceService.LoadString(state.Name) == strDisplayValue)
                {
                    return state.Value;
                }
                else if (state.Name == strDisplayValue)
                {
                    return state.Value;
                }
            }

            return "";
        }

        /// <summary>
        /// Returns the data value of the default state; a numeric feature gives its NumericInfo default value.
        /// </summary>
        public string GetDefaultValue()
        {
            if (this.Type == Type.NumericTextInput && numericInfo != null)
                return numericInfo.IsHexFormat ? string.Format("0x{0}", numericInfo.DefaultValue.ToString("X")) : numericInfo.DefaultValue.ToString();
            IState state = GetDefaultState();
            return state == null ? null : state.Value;
        }

        /// <summary>
        /// Returns the state marked as default state, else the first state, else null.
        /// </summary>
        public IState GetDefaultState()
        {
            if (States == null || States.Length == 0)
                return null;
            foreach (IState state in States)
            {
                if (state.Feature != null && state.Feature.IsDefaultState)
                    return state;
            }
            return States[0];
        }

        /// <summary>
        /// Returns the value the default state gives the given hardware feature, or null when it sets none.
        /// </summary>
        public string GetDefaultValueForHardwareFeature(string hwFeatureKey)
        {
            IState state = GetDefaultState();
            return state == null ? null : state.GetHardwareFeatureValue(hwFeatureKey);
        }

        /// <summary>
        /// Returns the state that is represented by the given data value
        /// </summary>
        /// <param name="value">data value which should match this config feature</param>
        /// <returns>state matching the given data value</returns>
        public IState GetState(string value)
        {
            // Numeric features bypass the States list and return the shared numericState after a
            // range check.
            if(this.Type == Type.NumericTextInput)
                return PrepareNumericState(value);

            if (States == null)
                return null;
            foreach (IState state in States)
            {
                // Matching ignores case under the current culture. A state whose Value is null
                // would throw here.
                if (state.Value.Equals(value, StringComparison.CurrentCultureIgnoreCase))
                    return state;
            }
            return null;
        }

        /// <summary>
        /// Returns the state that is represented by the given data values.
        /// Mainly used for array config features where values are packed in an array
        /// </summary>
        /// <param name="values">given array values</param>
        /// <returns>state matching the given array values</returns>
        public IState GetState(string[] values)
        {
            if (States == null)
                return null;

            foreach (IState state in States)
            {
                if (state.MatchesValues(values))
                    return state;
            }
            return null;
        }

        /// <summary>
        /// Returns the shared numericState, so every caller gets the same object, and each call
        /// overwrites its Value. Unparsable or out-of-range input gives null. An empty input gives
        /// a state whose Value is empty.
        /// </summary>
        private IState PrepareNumericState(string value)
        {
          if (string.IsNullOrEmpty(value))
          {
            numericState.Value = "";
            return numericState;
          }

          long valueToCompare = 0;

          // Only the lowercase "0x" prefix is taken as hex. For example, "0x1F" becomes 31, and
          // "0X1F" then fails the decimal parse.
          if (value.StartsWith("0x"))
          {
            if (!long.TryParse(value.Substring(2), NumberStyles.HexNumber, null, out valueToCompare))
              return null;
          }
          else if (!long.TryParse(value, out valueToCompare))
            return null;

          // This needs NumericInfo to be loaded. A NumericTextInput feature without a NumericInfo
          // element throws here.
          if (valueToCompare < numericInfo.MinValue || valueToCompare > numericInfo.MaxValue)
            return null;

          if (numericInfo.IsHexFormat)
          {
            // The value is normalised to uppercase hex with a "0x" prefix. For example, 31 becomes
            // "0x1F", and decimal 255 input becomes "0xFF".
            numericState.Value = string.Format("0x{0}", valueToCompare.ToString("X"));
          }
          else
          {
            numericState.Value = valueToCompare.ToString();
          }
          return numericState;
        }

        /// <summary>
        /// Verifies if the current ConfigFeature is assembled by comparing it's states
        /// </summary>
        /// <returns>True if the hardware features (see IState in BLC.COMMON.BASIC) are available</returns>
        public bool IsAssembled()
        {
            // A feature counts as assembled when at least one of its states lists hardware
            // features.
            if (States == null || (States.Length == 0))
                return false;

            foreach (IState state in States)
            {
                IHardwareFeature[] features = state.HardwareFeatures;
                if (features != null && features.Length > 0)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// In the context of a given dist,e... a config feature could have a state or several which are only available because
        /// of an A2L database feature. If this state is active, some exports and actions may not be performed. This method returns true
        /// if a given data value is available in current MC. (So in a setup which doesn't use dist,ext,... this would return always true )
        /// </summary>
        /// <param name="dataValue">data value of config feature state</param>
        /// <returns>true    - Given data value available - action allowed
        ///          false   - action forbidden</returns>
        public bool IsValidA2LState(String dataValue)
        {
            // An unknown or unparsable value gives no state and so is allowed. A numeric feature's
            // state reports the A2LEnabled value of the shared numericState.
            IState state = GetState(dataValue);
            if (state == null)
                return true;

            return state.A2LEnabled;
        }

        /// <summary>
        /// Loads a ConfigFeature from MC setup XML file
        /// </summary>
        /// <param name="pConfigFeatureElement">ConfigFeature element</param>
        public void Load(XmlElement pConfigFeatureElement)
        {
            foreach (XmlNode node in pConfigFeatureElement.ChildNodes)
            {
                if (node.NodeType == System.Xml.XmlNodeType.Element)
                {
                    string eName = ((XmlElement)node).Name;
                    switch (eName)
                    {
                        case "Name":
                            this.Name = node.InnerText;
                            break;
                        case "Key":
                            this.Key = node.InnerText;
                            break;
                        case "Type":
                            // Type and flag values must match exactly, or the parse throws and
                            // aborts the whole load.
                            this.Type = (Type)System.Enum.Parse(typeof(Type), node.InnerText);
                            break;
                        case "IsHidden":
                            this.IsHidden = bool.Parse(node.InnerText);
                            break;
                        case "IsExtended":
                            this.IsExtended = bool.Parse(node.InnerText);
                            break;
                        case "SoftwareScope":
                            IsSoftwareScopeFeature = bool.Parse(node.InnerText);
                            break;
                        case "RelatedFeatures":
                            LoadRelatedFeatures((XmlElement)node);
                            break;
                        case "States":
                            LoadStates((XmlElement)node);
                            break;
                        case "NumericInfo":
                            numericInfo = new NumericInfo();
                            numericInfo.Load((XmlElement)node);
                            break;
                        case "ArrayInfo":
                            arrayInfo = new ArrayInfo();
                            arrayInfo.Load((XmlElement)node);
                            break;
                    }
                }
            }
        }

        private void LoadRelatedFeatures(XmlElement element)
        {
            // Only direct RelatedFeature children are read. A second RelatedFeatures element
            // replaces the array.
            XmlNodeList cfRefList = element.SelectNodes("RelatedFeature");
            relatedConfigFeatures = new IRelatedConfigFeature[cfRefList.Count];
            for (int cfRefPos = 0; cfRefPos < cfRefList.Count; cfRefPos++)
            {
                this.relatedConfigFeatures[cfRefPos] = new RelatedConfigFeature();
                this.relatedConfigFeatures[cfRefPos].KeyRef = cfRefList[cfRefPos].InnerText;
            }
        }

        private void LoadStates(XmlElement pStatesElement)
        {
            List<IState> stateList = new List<IState>();

            foreach (XmlNode node in pStatesElement.ChildNodes)
            {
                if (node.Name == "State")
                {
                    IState state = new State(this);
                    state.Load((XmlElement)node);
                    stateList.Add(state);
                }
            }
            // States are kept in document order, and that order matters because lookups return the
            // first match.
            this.States = stateList.ToArray();
        }
    }
}
