/*
 * Holds a message made of a return value and an output text, which Load copies as raw strings from
 * same-named child elements.
 */
using System.Xml;

namespace DORSAVEL.XCT.BLC.Model
{
    public class Message : IMessage
    {
        private string returnValueField;
        private string outputTextField;

        public string ReturnValue
        {
            get
            {
                return this.returnValueField;
            }
            set
            {
                this.returnValueField = value;
            }
        }

        public string OutputText
        {
            get
            {
                return this.outputTextField;
            }
            set
            {
                this.outputTextField = value;
            }
        }

        /// <summary>
        /// Both texts are taken as InnerText without trimming or parsing, so any value is accepted.
        /// A missing child leaves its property null, unknown and non-element children are skipped,
        /// and a repeated child overwrites the earlier text.
        /// </summary>
        public void Load(XmlElement pMessageElement)
        {
            string name = string.Empty;

            foreach (XmlNode node in pMessageElement.ChildNodes)
            {
                if (node.NodeType == XmlNodeType.Element)
                {
                    name = ((XmlElement)node).Name;

                    switch (name)
                    {
                        case "ReturnValue":
                            this.ReturnValue = node.InnerText;
                            break;
                        case "OutputText":
                            this.OutputText = node.InnerText;
                            break;
                    }
                }
            }
        }
    }
}
