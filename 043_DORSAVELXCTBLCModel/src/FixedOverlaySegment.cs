/*
 * Holds one fixed overlay segment's handle, name, size and addresses. Load fills them from the
 * child elements of an XML element, and the plain properties can set them too. Load walks the
 * direct children once, skips nodes that are not elements and picks each value by exact,
 * case-sensitive element name. Unknown names are ignored, and a repeated name overwrites the
 * earlier value. Handle and EmulatedAddress use the framework Parse methods, while Address,
 * AlternateAddress and Size go through the Converters helpers.
 */
using FunctionLibrary;
using System.Xml;

namespace DORSAVEL.XCT.BLC.Model
{
    public class FixedOverlaySegment : IFixedOverlaySegment
    {
        private uint handleField;

        private string nameField;

        private ulong addressField;

        private ulong alternativeAddressField;

        private uint sizeField;

        private ulong emulatedAddressField;

        public FixedOverlaySegment()
        {
            // Both addresses start at 0xFFFFFFFF, so a segment whose XML lacks AlternateAddress or
            // EmulatedAddress keeps this value rather than 0; Address and Size start at 0.
            alternativeAddressField = 0xFFFFFFFF;
            emulatedAddressField = 0xFFFFFFFF;
        }

        public uint Handle
        {
            get
            {
                return this.handleField;
            }
            set
            {
                this.handleField = value;
            }
        }

        public string Name
        {
            get
            {
                return this.nameField;
            }
            set
            {
                this.nameField = value;
            }
        }

        public ulong Address
        {
            get
            {
                return this.addressField;
            }
            set
            {
                this.addressField = value;
            }
        }

        public ulong AlternativeAddress
        {
            get
            {
                return this.alternativeAddressField;
            }
            set
            {
                this.alternativeAddressField = value;
            }
        }

        public uint Size
        {
            get
            {
                return this.sizeField;
            }
            set
            {
                this.sizeField = value;
            }
        }

        public ulong EmulatedAddress
        {
            get
            {
                return this.emulatedAddressField;
            }
            set
            {
                this.emulatedAddressField = value;
            }
        }

        /// <summary>
        /// Earlier values are not cleared first, so fields missing from this element keep whatever
        /// they held before the call.
        /// </summary>
        public void Load(XmlElement pOverlaySegmentElement)
        {
            foreach (XmlNode childNode in pOverlaySegmentElement.ChildNodes)
            {
                if (childNode.NodeType == XmlNodeType.Element)
                {
                    string name = ((XmlElement)childNode).Name;
                    if (name == "Handle")
                    {
                        // uint.Parse throws a FormatException or OverflowException on bad or too
                        // large text, which ends Load with the remaining children unread.
                        this.Handle = uint.Parse(childNode.InnerText);
                        
                    }
                    else if (name == "Name")
                    {
                        this.Name = childNode.InnerText;
                    }
                    else if (name == "Address")
                    {
                        // The Try parsers set the field to 0 when the text does not convert,
                        // so a bad address reads as 0.
                        Converters.TryGetULongValue(childNode.InnerText, out addressField);
                    }
                    else if (name == "AlternateAddress")
                    {
                        // The XML element is named AlternateAddress while the property is
                        // AlternativeAddress; the value goes straight into the backing field.
                        Converters.TryGetULongValue(childNode.InnerText, out alternativeAddressField);
                    }
                    else if (name == "Size")
                    {
                        Converters.TryGetUIntValue(childNode.InnerText, out sizeField);
                    }
                    else if (name == "EmulatedAddress")
                    {
                        // ulong.Parse with its default style reads only decimal digits with an
                        // optional sign and white space, so other text throws and stops Load here.
                        this.EmulatedAddress = ulong.Parse(childNode.InnerText);
                    }
                }
            }
        }
    }
}
