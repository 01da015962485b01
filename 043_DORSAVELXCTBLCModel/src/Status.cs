using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Xml;

namespace DORSAVEL.XCT.BLC.Model
{
    /// <summary>
    /// This class contains a single status element of the status list. 
    /// The status element defines the static radix of a XETK hardware status.
    /// </summary>
    public class Status : IStatus
    {
        private string m_strNameField;

        private uint m_iKeyField;

        private byte m_bySizeField;

        private Radix m_pInputRadixField;

        private Radix m_pOutputRadixField;

        private IMessage[] m_pDisplayMappingField;

        /// <summary>
        /// The status name is the identifier of a xetk hardware status. 
        /// This name has to be unique allways to allow a clear identification.
        /// </summary>
        public string Name
        {
            get
            {
                return this.m_strNameField;
            }
            set
            {
                this.m_strNameField = value;
            }
        }

        /// <summary>
        /// Key of the hardware status. 
        /// This is the unique hardware id of a status.
        /// </summary>
        public uint Key
        {
            get
            {
                return this.m_iKeyField;
            }
            set
            {
                this.m_iKeyField = value;
            }
        }

        /// <summary>
        /// Size of the hardware status data field. 
        /// Currently only values in the range of 1 to 4 byte are supported.
        /// </summary>
        public byte Size
        {
            get
            {
                return this.m_bySizeField;
            }
            set
            {
                this.m_bySizeField = value;
            }
        }

        /// <summary>
        /// Input radix has to be defined for hardware status and 
        /// defines the display value of a XETK hardware status, that is supported. 
        /// Possible radixes are Binary, Octal, Decimal, Hexadecimal. 
        /// Octal is the default radix.
        /// </summary>
        public Radix InputRadix
        {
            get
            {
                return this.m_pInputRadixField;
            }
            set
            {
                this.m_pInputRadixField = value;
            }
        }

        /// <summary>
        /// Output radix has to be defined for hardware status and 
        /// defines the display value of the XETK hardware status, that is supported. 
        /// Possible radixes are Binary, Octal, Decimal, Hexadecimal. 
        /// Octal is the default radix.
        /// </summary>
        public Radix OutputRadix
        {
            get
            {
                return this.m_pOutputRadixField;
            }
            set
            {
                this.m_pOutputRadixField = value;
            }
        }

        /// <summary>
        /// In addition to the hardware radix support, the visual parameter layout 
        /// can contain an index to message mapping to allow the mapping of individual existing 
        /// values to a custom message, like ON, OFF, DISABLED etc. 
        /// This is optional and defined by the XETK hardware IP by following 
        /// a naming convention that is used here.
        /// </summary>
        public IMessage[] DisplayMapping
        {
            get
            {
                return this.m_pDisplayMappingField;
            }
            set
            {
                this.m_pDisplayMappingField = value;
            }
        }

        /// <summary>
        /// The method deserializes and loads the data 
        /// into a status object.
        /// </summary>
        /// <param name="pStatusElement">
        ///     xml root element that define a status object.
        /// </param>
        public void Load(XmlElement pStatusElement)
        {
            // Non-element children and unknown names are skipped. A later duplicate element
            // overwrites an earlier one.
            foreach (XmlNode vpNode in pStatusElement.ChildNodes)
            {
                if (vpNode.NodeType == XmlNodeType.Element)
                {
                    switch (((XmlElement)vpNode).Name)
                    {
                        case "Name":
                            this.Name = vpNode.InnerText;
                            break;
                        case "Key":
                            // uint.Parse takes decimal text only; a hex form such as 0x10 throws
                            // FormatException.
                            this.Key = uint.Parse(vpNode.InnerText);
                            break;
                        case "Size":
                            // byte.Parse limits the size to 0–255; nothing here enforces the
                            // documented 1 to 4 byte range.
                            this.Size = byte.Parse(vpNode.InnerText);
                            break;
                        case "InputRadix":
                            // Enum.Parse is case-sensitive here and also accepts numeric text,
                            // even numbers that match no named Radix value. Unknown names throw
                            // ArgumentException.
                            this.InputRadix =
                                (Radix)Enum.Parse(typeof(Radix), vpNode.InnerText);
                            break;
                        case "OutputRadix":
                            this.OutputRadix =
                                (Radix)Enum.Parse(typeof(Radix), vpNode.InnerText);
                            break;
                        case "DisplayMapping":
                            LoadDisplayMapping((XmlElement)vpNode);
                            break;
                        default:
                            // ignore this element
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// The method deserializes and loads the data 
        /// of the display mapping element that is part of the status class.
        /// </summary>
        /// <param name="pDisplayMappingElement">
        ///     xml display mapping input root element that define a status access.
        /// </param>
        private void LoadDisplayMapping(XmlElement pDisplayMappingElement)
        {
            List<IMessage> messageList = new List<IMessage>();

            foreach (XmlNode node in pDisplayMappingElement.ChildNodes)
            {
                //Load Message            
                if (node.NodeType == XmlNodeType.Element && ((XmlElement)node).Name == "Message")
                {
                    IMessage newMessage = new Message();
                    newMessage.Load((XmlElement)node);
                    messageList.Add(newMessage);
                }
            }
            DisplayMapping = messageList.ToArray();
        }

    }

}
