/*
 * Holds four availability flags for memory layout types (data, code, var and ignore), which Load
 * fills from same-named child elements.
 */
using System;
using System.Xml;


namespace DORSAVEL.XCT.BLC.Model
{
    public class MemoryLayoutType : IMemoryLayoutType
    {
        /// <summary>
        /// All four fields start false and stay false when their element is absent, so a missing
        /// flag reads the same as an explicit false.
        /// </summary>
        private bool isDataAvailableField;
        private bool isCodeAvailableField;
        private bool isVarAvailableField;
        private bool isIgnoreAvailableField;

        public bool IsDataAvailable
        {
            get
            {
                return this.isDataAvailableField;
            }
            set
            {
                this.isDataAvailableField = value;
            }
        }

        public bool IsCodeAvailable
        {
            get
            {
                return this.isCodeAvailableField;
            }
            set
            {
                this.isCodeAvailableField = value;
            }
        }

        public bool IsVarAvailable
        {
            get
            {
                return this.isVarAvailableField;
            }
            set
            {
                this.isVarAvailableField = value;
            }
        }

        public bool IsIgnoreAvailable
        {
            get
            {
                return this.isIgnoreAvailableField;
            }
            set
            {
                this.isIgnoreAvailableField = value;
            }
        }

        /// <summary>
        /// Walks element children only, so whitespace and comments are skipped before the cast.
        /// Unknown names are ignored and a repeated name overwrites the earlier value. Each text
        /// goes through Boolean.Parse, which accepts "true" or "false" in any letter case and
        /// throws FormatException on anything else, such as "1" or "yes". The flags read before
        /// that point stay set.
        /// </summary>
        public void Load(XmlElement pMemoryLayoutTypeElement)
        {
            string name = string.Empty;

            foreach(XmlNode node in pMemoryLayoutTypeElement.ChildNodes)
            {
                if (node.NodeType == XmlNodeType.Element)
                {
                    name = ((XmlElement)node).Name;

                    switch (name)
                    {
                        case "IsDataAvailable":
                            this.IsDataAvailable = Boolean.Parse(node.InnerText);
                            break;
                        case "IsCodeAvailable":
                            this.IsCodeAvailable = Boolean.Parse(node.InnerText);
                            break;
                        case "IsVarAvailable":
                            this.IsVarAvailable = Boolean.Parse(node.InnerText);
                            break;
                        case "IsIgnoreAvailable":
                            this.IsIgnoreAvailable = Boolean.Parse(node.InnerText);
                            break;
                    }
                }
            }
        }
    }
}
