/*
 * Holds the numeric limits of a value: a default, a minimum, a maximum, an optional infinite value
 * and whether the value is shown in hex. Load reads them from the child elements of an XML
 * element. Each recognized child overwrites its field and unrecognized children are ignored. An
 * InfiniteValue element is what turns HasInfiniteValue on.
 */
using System.Xml;

namespace DORSAVEL.XCT.BLC.Model
{
    public class NumericInfo : INumericInfo
    {
        #region INumericInfo Member
        /// <summary>
        /// Set to true only when Load finds an InfiniteValue element or when the setter is used;
        /// Load never sets it back to false.
        /// </summary>
        private bool hasInfiniteValue;
        private long infiniteValue;
        private long minValue;
        private long maxValue;
        private bool isHexFormat;

        public long DefaultValue { get; set; }

        public bool HasInfiniteValue
        {
            get
            {
                return hasInfiniteValue;
            }
            set
            {
                hasInfiniteValue = value;
            }
        }
        public long InfiniteValue
        {
            get
            {
                return infiniteValue;
            }
            set
            {
                infiniteValue = value;
            }
        }
        public long MinValue
        {
            get
            {
                return minValue;
            }
            set
            {
                minValue = value;
            }
        }
        public long MaxValue
        {
            get
            {
                return maxValue;
            }
            set
            {
                maxValue = value;
            }
        }
        public bool IsHexFormat
        {
            get
            {
                return isHexFormat;
            }
            set
            {
                isHexFormat = value;
            }
        }
        /// <summary>
        /// Gets the numeric information of a condition.
        /// </summary>
        /// <param name="element">element</param>
        /// 
        public void Load(XmlElement element)
        {
            // Nodes that are not elements are not filtered out, but their Name is a value such as
            // #text or #comment, so they match no branch.
            foreach (XmlNode child in element.ChildNodes)
            {
                string childName = child.Name;
                if (childName == "InfiniteValue")
                {
                    hasInfiniteValue = true;
                    // long.Parse throws on text that is not a decimal number in the long range,
                    // which stops Load at this child.
                    infiniteValue = long.Parse(child.InnerText);
                }
                else if (childName == "DefaultValue")
                {
                    DefaultValue = long.Parse(child.InnerText);
                }
                else if (childName == "MinValue")
                {
                    minValue = long.Parse(child.InnerText);
                }
                else if (childName == "MaxValue")
                {
                    maxValue = long.Parse(child.InnerText);
                }
                else if (childName == "IsHexFormat")
                {
                    // bool.Parse accepts only True or False in any letter case, with optional
                    // surrounding white space; text such as 1 throws.
                    isHexFormat = bool.Parse(child.InnerText);
                }
            }
        }
        #endregion
    }
}
